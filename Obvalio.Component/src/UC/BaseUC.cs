/*
 * Empty base user control: its constructor adds nothing to UserControl.
 */
using DuiHelpers;
using Obvalio.Core.Interface;
using System.ComponentModel;
using System.Timers;
using System.Windows.Forms;

namespace Obvalio.Component.UC
{
    public class BaseUC : UserControl
    {
        public BaseUC()
        {

        }
    }
}
