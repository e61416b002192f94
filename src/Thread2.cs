using System.Windows.Forms;

/// <summary>
/// Empty class with no members.
/// </summary>
public class Thread2
{

}
