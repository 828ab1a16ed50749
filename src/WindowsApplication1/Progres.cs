/*
 * Shows a small fixed-size dialog, centred on screen, with one caption line above a 0 to 100 bar
 * that callers move forward stage by stage while a long task runs. The window stays out of the
 * taskbar and has no control box, so the code that opens it must also close it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

//прозорец за напредокот при вчитување, запишување и енкрипција
namespace WindowsApplication1
{
    public class Progres : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label opis;
        private System.Windows.Forms.ProgressBar bar;

        /// <summary>
        /// naslov becomes the window title. The bar starts at Value 0, so a fresh instance needs no
        /// resetProgress before its first faza.
        /// </summary>
        public Progres(string naslov)
        {
            opis = new Label();
            opis.Location = new Point(10, 10);
            opis.Size = new Size(380, 20);
            bar = new ProgressBar();
            bar.Location = new Point(10, 35);
            bar.Size = new Size(380, 20);
            bar.Minimum = 0;
            bar.Maximum = 100;
            Controls.Add(opis);
            Controls.Add(bar);
            ClientSize = new Size(400, 65);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            Text = naslov;
        }

        /// <summary>
        /// Ја покажува фазата и ја поместува лентата за increment, најмногу до максимумот.
        /// </summary>
        public void faza(string tekst, int increment)
        {
            opis.Text = tekst;
            // Only the top end is clamped: with Value 95 and increment 10 the bar stops at 100. A
            // negative increment that takes Value below Minimum makes ProgressBar throw.
            bar.Value = Math.Min(bar.Maximum, bar.Value + increment);
            // Refresh repaints at once, so the new text and bar show even while the caller keeps
            // the UI thread busy.
            Refresh();
        }

        public void oneRow(string tekst, int increment)
        {
            faza(tekst, increment);
        }

        public void setProgressMax(int max)
        {
            bar.Maximum = max;
        }

        public void resetProgress()
        {
            bar.Value = 0;
        }
    }
}
