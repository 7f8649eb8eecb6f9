using System;

namespace MELROREX.Utils
{
	public struct Rotas
	{
		/// <summary>
		/// Ends with a slash so relative routes are appended rather than replacing the last path
		/// segment. MELROREX_API, when set, takes the place of the fixed address.
		/// </summary>
		public static readonly string API = Environment.GetEnvironmentVariable("MELROREX_API") ?? "https://storage.example/";

		public struct Upload
		{
			public const string FILE = "storage/upload/file/melrorex";
			public const string IMAGE = "storage/upload/image/melrorex";
		}
	}
}
