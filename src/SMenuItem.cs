/*
 * A menu entry made of its text, a disabled flag, a flag for blocking up/down while left or right
 * is pressed, and an event that holds its action. Execute plays the select sound and raises the
 * event only when the item is enabled and has a handler. It stores the playing sound in
 * MenuManager so the exit path can wait for it to finish.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace VeldeTia
{
	public class SMenuItem
	{
		public delegate void ExecuteEventHandler();
		public event ExecuteEventHandler ExecuteEvent;

		public string Text;
		public bool Disabled;
		public bool BlockUpAndDownWhenLeftOrRightPressed;

		public void Execute()
		{
			if (!this.Disabled && this.ExecuteEvent != null)
			{
				MenuManager.LastPlayingSound = Sounds.MenuSelect.CreateInstance();
				MenuManager.LastPlayingSound.Play();
				this.ExecuteEvent();
			}
		}

		public static SMenuItem CreateNew(string text, SMenuItem.ExecuteEventHandler executeMethod, bool disabled)
		{
			return CreateNew(text, executeMethod, disabled, false);
		}

		/// <summary>
		/// A null executeMethod leaves the event empty, so Execute on that item does nothing and
		/// plays no sound.
		/// </summary>
		public static SMenuItem CreateNew(string text, SMenuItem.ExecuteEventHandler executeMethod, bool disabled, bool blockUpAndDownWhenLeftOrRightPressed)
		{
			SMenuItem NewItem = new SMenuItem();
			NewItem.Text = text;
			NewItem.Disabled = disabled;
			NewItem.BlockUpAndDownWhenLeftOrRightPressed = blockUpAndDownWhenLeftOrRightPressed;

			if (executeMethod != null)
				NewItem.ExecuteEvent += executeMethod;

			return NewItem;
		}
	}
}
