namespace main
{
	/// <summary>
	/// AppData の基底: holds the game's save (save_) and the system save (sysSave_).
	/// </summary>
	public class SaveRecorder
	{
		public SaveRecord save_;
		public SaveRecord sysSave_;
	}
}
