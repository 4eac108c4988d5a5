/*
 * Holds the folder path that AppendLineToFile puts in front of its file name.
 */
using System.Windows.Forms;

namespace WLMConverter
{
    public partial class MainWindow : Form
    {
        private string outputFolder;
    }
}
