/*
 * Shows a borderless light-blue window with the program's title, centred on screen, while startup
 * work goes on. The window is kept in a static field so that a later CloseForm can close it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

//почетен прозорец додека се вчитува програмата
namespace WindowsApplication1
{
    public class SplashScreen
    {
        public static Form SplashForm;

        public static void ShowSplashScreen()
        {
            SplashForm = new Form();
            SplashForm.FormBorderStyle = FormBorderStyle.None;
            SplashForm.StartPosition = FormStartPosition.CenterScreen;
            SplashForm.ShowInTaskbar = false;
            SplashForm.BackColor = Color.LightBlue;
            SplashForm.Size = new Size(420, 160);
            Label ime = new Label();
            ime.Dock = DockStyle.Fill;
            ime.TextAlign = ContentAlignment.MiddleCenter;
            ime.Font = new Font("Sans Serif", 14F, FontStyle.Bold);
            ime.Text = "УЈП - МПИН\nМесечна пресметка за плата\nи персонален данок";
            SplashForm.Controls.Add(ime);
            SplashForm.Show();
            // Show does not block, so DoEvents lets the window paint before the caller continues
            // its slow work on the same thread.
            Application.DoEvents();
        }

        public static void CloseForm()
        {
            // Resetting the field to null means that a second CloseForm, or one made before any
            // ShowSplashScreen, does nothing.
            if (SplashForm != null) SplashForm.Close();
            SplashForm = null;
        }
    }
}
