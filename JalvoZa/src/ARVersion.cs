/*
 * Version and build numbers shown on the about page, as 9.0.0 and 34430.
 */
namespace JalvoZa
{
	public class ARVersion
	{

		public static readonly int JALVOZA_MAJOR_NUM = 9;
		public static readonly int JALVOZA_MINOR_NUM = 0;
		public static readonly int JALVOZA_MACRO_NUM = 0;
		public static readonly int JALVOZA_CHANGELIST_NUM = 34430;
	}
}
