// Stand-in for Infragistics.Win (DefaultableBoolean) and Infragistics.Win.UltraWinEditors
// (UltraTextEditor with its editor buttons): only the members that the forms call, built on a
// WinForms TextBox and Buttons.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    public enum DefaultableBoolean { Default, True, False }
}

namespace Infragistics.Win.UltraWinEditors
{
    public class EditorButtonEventArgs : EventArgs
    {
        public EditorButtonEventArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; private set; }
    }

    public delegate void EditorButtonEventHandler(object sender, EditorButtonEventArgs e);

    /// <summary>A button at the right of an UltraTextEditor.</summary>
    public class EditorButton
    {
        internal readonly Button button = new Button();

        public EditorButton()
        {
            button.Dock = DockStyle.Right;
            button.Width = 24;
            button.Click += delegate { if (Click != null) Click(this, new EditorButtonEventArgs(this)); };
        }

        public string Text
        {
            get { return button.Text; }
            set { button.Text = value; }
        }

        public event EditorButtonEventHandler Click;
    }

    public class EditorButtonsCollection
    {
        readonly List<EditorButton> buttons = new List<EditorButton>();
        readonly UltraTextEditor editor;

        internal EditorButtonsCollection(UltraTextEditor editor) { this.editor = editor; }

        public EditorButton this[int index] { get { return buttons[index]; } }

        public int Count { get { return buttons.Count; } }

        public void Add(EditorButton button)
        {
            buttons.Add(button);
            editor.Controls.Add(button.button);
        }

        public void Clear()
        {
            foreach (EditorButton b in buttons) editor.Controls.Remove(b.button);
            buttons.Clear();
        }
    }

    /// <summary>A text box with its buttons at the right.</summary>
    public class UltraTextEditor : UserControl, ISupportInitialize
    {
        readonly TextBox textBox = new TextBox();

        public UltraTextEditor()
        {
            textBox.Dock = DockStyle.Fill;
            Controls.Add(textBox);
            ButtonsRight = new EditorButtonsCollection(this);
            Size = new Size(100, 24);
        }

        public EditorButtonsCollection ButtonsRight { get; private set; }

        [Browsable(true)]
        public override string Text
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
