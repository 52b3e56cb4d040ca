// Stand-in for the commercial XtraEditors control library, which no registry serves: plain
// Windows Forms controls with only the members the project sets, showing them.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A text box with its ContextImage on the left; while it is empty and not being typed in,
    /// NullValuePrompt lies over it. A click anywhere on the edit puts the caret in the box.
    /// </summary>
    public class TextEdit : UserControl
    {
        internal readonly TextBox Box = new TextBox();
        internal readonly PictureBox Picture = new PictureBox();
        internal readonly Label Prompt = new Label();

        public TextEdit()
        {
            Properties = new RepositoryItemTextEdit(this);
            Box.BorderStyle = BorderStyle.None;
            Box.Dock = DockStyle.Fill;
            Picture.Dock = DockStyle.Left;
            Picture.Width = 0;
            Picture.SizeMode = PictureBoxSizeMode.CenterImage;
            Prompt.ForeColor = SystemColors.GrayText;
            Prompt.AutoSize = false;
            Prompt.Dock = DockStyle.Fill;
            Prompt.BackColor = SystemColors.Window;
            Prompt.Click += (s, e) => Box.Focus();
            Picture.Click += (s, e) => Box.Focus();
            Click += (s, e) => Box.Focus();
            Box.TextChanged += (s, e) => { UpdatePrompt(); OnTextChanged(e); };
            Box.LostFocus += (s, e) => UpdatePrompt();
            Controls.Add(Prompt);
            Controls.Add(Box);
            Controls.Add(Picture);
            BackColor = SystemColors.Window;
            Padding = new Padding(2, 6, 2, 2);
        }

        public RepositoryItemTextEdit Properties { get; private set; }

        public override string Text
        {
            get { return Box.Text; }
            set { Box.Text = value; }
        }

        public object EditValue
        {
            get { return Box.Text; }
            set { Box.Text = value == null ? "" : value.ToString(); }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            Prompt.Visible = false;
            Box.Focus();
        }

        internal void UpdatePrompt()
        {
            Prompt.Visible = Box.Text.Length == 0 && !Box.Focused && Prompt.Text.Length > 0;
        }
    }

    /// <summary>
    /// A label whose Appearance.ForeColor reaches the label.
    /// </summary>
    public class LabelControl : Label
    {
        public LabelControl()
        {
            Appearance = new AppearanceObject(this);
            AutoSize = true;
        }

        public AppearanceObject Appearance { get; private set; }
    }

    public class AppearanceObject
    {
        private readonly Control owner;

        internal AppearanceObject(Control owner)
        {
            this.owner = owner;
        }

        public Color ForeColor
        {
            get { return owner.ForeColor; }
            set { owner.ForeColor = value; }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// The settings of a TextEdit; each one reaches the edit when set.
    /// </summary>
    public class RepositoryItemTextEdit : ISupportInitialize
    {
        private readonly TextEdit owner;
        private Image contextImage;

        internal RepositoryItemTextEdit(TextEdit owner)
        {
            this.owner = owner;
        }

        public bool AutoHeight { get; set; }
        public bool NullValuePromptShowForEmptyValue { get; set; }

        public char PasswordChar
        {
            get { return owner.Box.PasswordChar; }
            set { owner.Box.PasswordChar = value; }
        }

        public string NullValuePrompt
        {
            get { return owner.Prompt.Text; }
            set
            {
                owner.Prompt.Text = value;
                owner.UpdatePrompt();
            }
        }

        public Image ContextImage
        {
            get { return contextImage; }
            set
            {
                contextImage = value;
                owner.Picture.Image = value;
                owner.Picture.Width = value == null ? 0 : value.Width + 4;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
