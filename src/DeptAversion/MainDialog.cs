/*
 * Shows the start dialog, where the controls are preloaded from Settings.Default. On Start,
 * writeSettings copies the control values back, the settings are saved, and a Form1 game opens
 * modally. The game reads these settings while it is built and played, so they must be written
 * before it is created.
 */
using DeptAversion.Properties;
using System;
using System.Windows.Forms;

namespace DeptAversion
{
    public class MainDialog : Form
    {
        /// <summary>
        /// Internal so the tests can set the controls and call writeSettings without showing the
        /// dialog.
        /// </summary>
        internal CheckBox allowMoneyLeftOverBox = new CheckBox();
        internal CheckBox integrativeModeBox = new CheckBox();
        internal NumericUpDown popupModeBox = new NumericUpDown();
        internal NumericUpDown yearsBox = new NumericUpDown();

        public MainDialog()
        {
            Text = "Debt Aversion";
            allowMoneyLeftOverBox.Text = "Allow money left over";
            allowMoneyLeftOverBox.AutoSize = true;
            allowMoneyLeftOverBox.Checked = Settings.Default.allowMoneyLeftOver;
            integrativeModeBox.Text = "Integrative mode";
            integrativeModeBox.AutoSize = true;
            integrativeModeBox.Checked = Settings.Default.integrativeMode;
            popupModeBox.Value = Settings.Default.popupMode;
            // Minimum is set before Value because NumericUpDown requires Value to lie within
            // Minimum..Maximum (the default maximum is 100).
            yearsBox.Minimum = 1;
            yearsBox.Value = Settings.Default.years;
            Button startButton = new Button();
            startButton.Text = "Start";
            startButton.Click += (sender, e) => start();

            FlowLayoutPanel panel = new FlowLayoutPanel();
            panel.FlowDirection = FlowDirection.TopDown;
            panel.AutoSize = true;
            panel.WrapContents = false;
            panel.Controls.AddRange(new Control[] { allowMoneyLeftOverBox, integrativeModeBox,
                Form1.newLabel("Popup mode"), popupModeBox, Form1.newLabel("Rounds"), yearsBox, startButton });
            Controls.Add(panel);
            ClientSize = panel.PreferredSize;
        }

        public void writeSettings()
        {
            Settings.Default.allowMoneyLeftOver = allowMoneyLeftOverBox.Checked;
            Settings.Default.integrativeMode = integrativeModeBox.Checked;
            // With the default zero decimal places these values are whole numbers, so the casts
            // keep them unchanged.
            Settings.Default.popupMode = (int)popupModeBox.Value;
            Settings.Default.years = (int)yearsBox.Value;
        }

        private void start()
        {
            writeSettings();
            Settings.Default.Save();
            // ShowDialog blocks until the game closes, and using disposes the game window
            // afterwards.
            using (Form1 game = new Form1())
                game.ShowDialog(this);
        }
    }
}
