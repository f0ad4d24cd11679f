namespace XTest
{
	using System.Windows.Forms;

	/// <summary>
	/// Holds the application icon resource that EditSipHeader uses.
	/// </summary>
	public class Configuration : Form
	{
	}
}
