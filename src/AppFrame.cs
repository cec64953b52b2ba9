using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SKSV_Body_Scales
{
    /// <summary>
    /// The main window: shows the X, Y and Z scales of the chosen character's body part from data.bin
    /// and saves them back.
    /// </summary>
    public class AppFrame : Form
    {
        // The names of BinFile.GetCharacterOffset, in its order.
        private static readonly string[] characters =
        {
            "Asuka", "Ikagura", "Katsuragi", "Yagyu", "Hibari", "Homura", "Yomi", "Hikage", "Mirai",
            "Haruka", "Yumi", "Murakumi", "Yozakura", "Shiki", "Minori", "Miyabi", "Murasaki", "Imu",
            "Ryoubi", "Ryouna", "Jasmine", "Ryouki", "Renka", "Hanabi", "Kafuru", "Daidoji", "Suzune/Rin",
            "Sayuri", "Ayame", "Ayane", "SunCe", "LuBu", "GuanYu", "Naraku", "Kagura"
        };

        private BinFile binFile = new BinFile("\\data.bin");
        private ComboBox characterBox = new ComboBox();
        private ComboBox partBox = new ComboBox();
        private TextBox[] axisBoxes = { new TextBox(), new TextBox(), new TextBox() };
        private Button saveButton = new Button();

        public AppFrame()
        {
            try
            {
                this.binFile.ReadBinaryFile();
            }
            catch (IOException)
            {
                MessageBox.Show("Could not read the body scale file " + this.binFile.filePath);
                Environment.Exit(1);
            }
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.Text = "SKSV Body Scales";
            this.ClientSize = new Size(220, 200);
            this.AddControl(this.characterBox, "characterBox", 10, 10);
            this.AddControl(this.partBox, "partBox", 10, 40);
            for (int i = 0; i < 3; i++)
            {
                this.AddControl(new Label { Text = "XYZ"[i].ToString(), Width = 20 }, "", 10, 73 + i * 30);
                this.AddControl(this.axisBoxes[i], "xyz"[i] + "Box", 30, 70 + i * 30);
            }
            this.AddControl(this.saveButton, "saveButton", 10, 165);
            this.saveButton.Text = "Save";
            this.saveButton.Click += this.Save;

            this.characterBox.DropDownStyle = this.partBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.characterBox.Items.AddRange(characters);
            // A record is 0x180 bytes and its parts start 0x10 apart.
            for (int part = 0; part < 0x180; part += 0x10)
            {
                this.partBox.Items.Add("0x" + part.ToString("X2"));
            }
            this.partBox.SelectedIndex = 0;
            this.characterBox.SelectedIndex = 0;
            this.ShowValues(this, EventArgs.Empty);
            this.characterBox.SelectedIndexChanged += this.ShowValues;
            this.partBox.SelectedIndexChanged += this.ShowValues;
        }

        private void AddControl(Control control, string name, int x, int y)
        {
            control.Name = name;
            control.Location = new Point(x, y);
            this.Controls.Add(control);
        }

        private int Character
        {
            get { return BinFile.GetCharacterOffset((string)this.characterBox.SelectedItem); }
        }

        private int Part
        {
            get { return this.partBox.SelectedIndex * 0x10; }
        }

        private void ShowValues(object sender, EventArgs e)
        {
            for (int i = 0; i < 3; i++)
            {
                this.axisBoxes[i].Text = this.binFile.GetStringValue(this.Character, this.Part, i * 4);
            }
        }

        private void Save(object sender, EventArgs e)
        {
            for (int i = 0; i < 3; i++)
            {
                try
                {
                    this.binFile.SetStringValue(this.axisBoxes[i].Text, this.Character, this.Part, i * 4);
                }
                catch (FormatException)
                {
                    // Drops the values already set, so that no later save writes them.
                    this.binFile.ReadBinaryFile();
                    MessageBox.Show("XYZ"[i] + " is not a number.");
                    return;
                }
            }
            this.binFile.WriteBinaryFile();
        }
    }
}
