internal class Globals
{
	/// <summary>
	/// Shared across threads with no locking.
	/// </summary>
	public static MSVC_Test02.MyForm myForm = null;
	public static System.Threading.Thread oThread1 = null;
	public static System.Threading.Thread oThread2 = null;
}
