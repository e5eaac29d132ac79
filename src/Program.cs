namespace VeldeTia
{
	/// <summary>
	/// The using block disposes the game after Run returns, which happens once the game loop exits.
	/// </summary>
	internal static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		private static void Main(string[] args)
		{
			using (MyGame game = new MyGame())
				game.Run();
		}
	}
}
