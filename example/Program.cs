/*
 * Builds one 640×420 form holding each UIKit control shown here, prints a console line for button
 * clicks and the Return key, and runs the form on the message loop. Each control is configured in
 * an object initialiser (or just after it) and then added to form.Controls. The stock
 * ProgressBar's animation is started before Application.Run, which blocks until the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using UIKit.Controls.SkinV2;
using UIKit.Controls.SkinV2.Signup;
using UIKit.SkinV3;

namespace UIKit.Example {
    /// <summary>
    /// One form with one of each UIKit control; the events a caller listens to print a line.
    /// </summary>
    static class Program {
        /// <summary>
        /// Windows Forms needs the UI thread to be a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main() {
            // Called before any control is created, so that all of them draw with visual styles.
            Application.EnableVisualStyles();

            var form = new Form { Text = "UIKit example", ClientSize = new Size(640, 420), BackColor = Color.FromArgb(240, 244, 247) };

            // The SkinV2 Buttons, one a style; the last one sizes itself to its text.
            EventHandler printClick = (s, e) => Console.WriteLine("Button clicked: " + ((UIKit.Controls.SkinV2.Button) s).text);
            // Each style's enum name, through ToString, also becomes that button's caption.
            var styles = new[] {
                ButtonStyleFactory.ButtonStyles.Blue, ButtonStyleFactory.ButtonStyles.Green,
                ButtonStyleFactory.ButtonStyles.Red, ButtonStyleFactory.ButtonStyles.YellowMono
            };
            // The buttons are 120 wide and 130 apart, so the last one (i = 3) spans x 400 to 520,
            // which leaves x 530 free for the auto-width button.
            for (int i = 0; i < styles.Length; i++) {
                // The caption goes in the lowercase text member, and printClick reads that member
                // back.
                var button = new UIKit.Controls.SkinV2.Button {
                    Location = new Point(10 + i * 130, 10), Size = new Size(120, 34),
                    predifinedButtonStyle = styles[i], text = styles[i].ToString()
                };
                // The shared handler casts sender to the SkinV2 Button, so it must be attached
                // only to those buttons.
                button.Click += printClick;
                form.Controls.Add(button);
            }
            // Size is only a starting width: with autoWidth on, assigning the caption resizes the
            // button to fit the text.
            var autoWidthButton = new UIKit.Controls.SkinV2.Button {
                Location = new Point(530, 10), Size = new Size(100, 34),
                predifinedButtonStyle = ButtonStyleFactory.ButtonStyles.Yellow, autoWidth = true, text = "Auto"
            };
            autoWidthButton.Click += printClick;
            form.Controls.Add(autoWidthButton);

            // The Panel's fill shows while its own BackColor is transparent.
            var panel = new UIKit.Controls.SkinV2.Panel { BackColor = Color.Transparent, Location = new Point(10, 60), Size = new Size(200, 100) };
            // Assigned after the initialiser has made BackColor transparent, the same order that
            // PanelTests uses.
            panel.panelColor = Color.FromArgb(255, 250, 225);
            form.Controls.Add(panel);

            var progressBar = new UIKit.Controls.SkinV2.ProgressBar { Location = new Point(230, 60), Size = new Size(400, 20) };
            // value and subBarValue are fractions of the bar's width, so here the main bar covers
            // a little under 160 of the 400 pixels and the sub-bar about 280.
            progressBar.value = 0.4f;
            // AnimateProgress is left on, so the main bar grows toward its value instead of
            // appearing at full length.
            progressBar.subBarValue = 0.7f;
            form.Controls.Add(progressBar);

            // ShadowLabel sizes itself to its text by default, so only a location is given.
            form.Controls.Add(new ShadowLabel { Location = new Point(230, 95), text = "A label with a shadow" });

            // FlatButton takes its caption through Control.Text, not a text member, and paints
            // HoverColor only while the mouse is over it.
            var flatButton = new FlatButton { Location = new Point(230, 120), Text = "Sign up", HoverColor = Color.FromArgb(120, 140, 160), Border = true };
            // FlatButton also raises MouseClick when its inner caption label is clicked, so clicks
            // on the words are printed too.
            flatButton.MouseClick += (s, e) => Console.WriteLine("FlatButton clicked: " + flatButton.Text);
            form.Controls.Add(flatButton);

            var name = new TextBoxContainer { Location = new Point(10, 180), placeHolder = "Name" };
            // Only this box masks its input, and only while it is focused or holds text.
            var password = new TextBoxContainer { Location = new Point(190, 180), placeHolder = "Password", usePasswordChar = true };
            foreach (var box in new[] { name, password }) {
                // The event fires on key-up of Return; the container's Text is empty, not the
                // placeholder, when nothing was typed.
                box.enterKeyPressed += (s, e) => Console.WriteLine("Return pressed: " + ((TextBoxContainer) s).Text);
                form.Controls.Add(box);
            }

            // No IconImage is given, so only the frame and divider are drawn.
            form.Controls.Add(new TextBoxIconContainer { Location = new Point(370, 180), placeHolder = "Search" });
            form.Controls.Add(new ValidationArrow { Location = new Point(550, 190) });

            // Only Width is given: the label sets its own Height to fit the word-wrapped text at
            // that width.
            form.Controls.Add(new AutoHeightLabel {
                Location = new Point(10, 230), Width = 300,
                Text = "This label keeps its width and takes the height that its word-wrapped text needs, however long the text grows."
            });

            var standardBar = new System.Windows.Forms.ProgressBar { Location = new Point(330, 230), Size = new Size(300, 20) };
            form.Controls.Add(standardBar);
            // The animator is not kept in a variable; as in ProgressBarAnimatorTests, passing true
            // resets the bar to 0 before it fills up to Maximum.
            new ProgressBarAnimator(standardBar).InitiateTimedAnimation(5000, true);

            // Disposing the form on close also stops the SkinV2 ProgressBar's repaint timer and
            // animation threads.
            Application.Run(form);
        }
    }
}
