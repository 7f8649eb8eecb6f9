namespace MELROREX.Utils
{
	public struct Rotas
	{
		/// <summary>
		/// Ends with a slash so relative routes are appended rather than replacing the last path
		/// segment.
		/// </summary>
		public const string API = "https://storage.example/";

		public struct Upload
		{
			public const string FILE = "storage/upload/file/melrorex";
			public const string IMAGE = "storage/upload/image/melrorex";
		}
	}
}
