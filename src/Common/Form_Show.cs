using System;
using System.Windows.Forms;

namespace Common
{
    /// <summary>
    /// Fades a form in or out by stepping its opacity from a timer; _step is the step per tick, 0.2
    /// to fade in and -0.2 to fade out.
    /// </summary>
    public class Form_Show
    {
        Timer _timer = new Timer();
        Form _form;
        double _step;
        public void Get_Show(Form form)
        {
            _step = 0.2;
            _form = form;
            _form.Opacity = 0;
            _form.Show();
            _timer.Start();
            _timer.Tick -= new EventHandler(_timer_Tick);
            _timer.Tick += new EventHandler(_timer_Tick);
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            _form.Opacity += _step;
            // Full opacity ends a fade-in; zero ends a fade-out and also closes the form.
            if (_form.Opacity == 1)
            {
                _timer.Stop();
                _timer.Dispose();
            }
            else if (_form.Opacity == 0)
            {
                _timer.Stop();
                _timer.Dispose();
                _form.Close();
            }
        }
        public void Get_Close(Form form)
        {
            _step = -0.2;
            _form = form;
            _timer.Start();
            _timer.Tick -= new EventHandler(_timer_Tick);
            _timer.Tick += new EventHandler(_timer_Tick);
        }
    }
}
