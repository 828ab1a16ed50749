using System;
using System.Data;
using System.Windows.Forms;

namespace WindowsApplication1
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        private bool ValidationLogic(bool site)
        {
            throw new NotImplementedException();
        }

        private void notNeededContributions()
        {
            throw new NotImplementedException();
        }
    }
}
