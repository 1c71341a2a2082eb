namespace Core.BL
{
	/// <summary>
	/// Names of request fields that the managers set themselves.
	/// </summary>
	public static class BaseConstants
	{
		/// <summary>
		/// The hidden form field that carries the crypt of the captcha shown (refreshCapture's "i"); a captcha item's
		/// FormParameters hold it under this name.
		/// </summary>
		public const string REQUEST_CRYPT_PARAM = "crypt";
	}
}
