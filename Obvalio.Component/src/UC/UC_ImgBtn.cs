/*
 * User control that only shows the one label its designer code creates, and has no behaviour of
 * its own.
 */
using System.Windows.Forms;

namespace Obvalio.Component.UC
{
    public partial class UC_ImgBtn : UserControl
    {       
        public UC_ImgBtn()
        {
            InitializeComponent();           
        }
    }
}
