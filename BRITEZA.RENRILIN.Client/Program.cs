using System;
using System.Windows.Forms;

namespace BRITEZA.RENRILIN.Client
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new Form { Text = "BRITEZA.RENRILIN" });
        }
    }
}
