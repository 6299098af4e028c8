// Stand-in for Sony's PS4 saved-game library (Sony.PS4.SavedGame.SaveLoad): a console save device. There is
// no console here, so a load finds nothing and says so, and the device is never busy.
namespace Sony.PS4.SavedGame
{
	public enum ErrorCode
	{
		NoError,
		NotAvailable
	}

	public static class SaveLoad
	{
		public struct SavedGameSlotParams
		{
			public int userId;

			public string titleId;

			public string dirName;

			public string fileName;

			public long sizeKiB;
		}

		public static bool IsBusy
		{
			get { return false; }
		}

		public static ErrorCode LoadGame(SavedGameSlotParams slotParams, bool useDialogs)
		{
			return ErrorCode.NotAvailable;
		}
	}
}
