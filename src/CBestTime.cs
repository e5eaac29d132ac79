/*
 * Holds one best-time record, a seconds count and a player name, which can be serialised and
 * shallow-copied with Clone.
 */
using System;

namespace VeldeTia
{
	[Serializable]
	public class CBestTime
	{
		public int Seconds;
		public string Name = "";

		public CBestTime()
		{

		}

		public CBestTime(int score, string name)
		{
			this.Seconds = score;
			this.Name = name;
		}

		public object Clone()
		{
			return MemberwiseClone();
		}
	}
}
