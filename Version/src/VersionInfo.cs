namespace Version {
	public class VersionInfo {
		/// <summary>
		/// Dot-joined text of Major, Minor, Bug and Revision below, so keep them matching.
		/// </summary>
		public const string VersionString = "1.26.0.139";
		public const string SvnRepoString = "1.26";
		public const int Major = 1;
		public const int Minor = 26;
		public const int Bug = 0;
		public const int Revision = 139;
	}
}
