using System;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SKSV_Body_Scales
{
    public class Tests
    {
        // Ikagura's part 0x10: X, Y and Z at 0x1D4, 0x1D8 and 0x1DC.
        private const int IkaguraPart = 0x1C4 + 0x10;

        // Makes a temporary folder the current one, with a data.bin holding 1.5, 2.25 and -3 at Ikagura's part 0x10.
        private static AppFrame OpenFrame()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
            byte[] data = new byte[0x34C4];
            float[] values = { 1.5f, 2.25f, -3f };
            for (int i = 0; i < 3; i++)
            {
                BitConverter.GetBytes(values[i]).CopyTo(data, IkaguraPart + i * 4);
            }
            File.WriteAllBytes("data.bin", data);

            AppFrame frame = new AppFrame();
            frame.Show();
            ((ComboBox)Find(frame, "characterBox")).SelectedItem = "Ikagura";
            ((ComboBox)Find(frame, "partBox")).SelectedItem = "0x10";
            return frame;
        }

        private static Control Find(Form frame, string name)
        {
            return frame.Controls.Find(name, false)[0];
        }

        [Fact]
        public void ViewShowsTheSelectedPartsScales()
        {
            using (AppFrame frame = OpenFrame())
            {
                Assert.Equal("1.5", Find(frame, "xBox").Text);
                Assert.Equal("2.25", Find(frame, "yBox").Text);
                Assert.Equal("-3", Find(frame, "zBox").Text);
            }
        }

        [Fact]
        public void SaveWritesTheBoxesIntoTheFile()
        {
            using (AppFrame frame = OpenFrame())
            {
                Find(frame, "xBox").Text = "4.5";
                Find(frame, "yBox").Text = "0.25";
                Find(frame, "zBox").Text = "-2";
                ((Button)Find(frame, "saveButton")).PerformClick();
            }
            byte[] data = File.ReadAllBytes("data.bin");
            Assert.Equal(0x34C4, data.Length);
            Assert.Equal(4.5f, BitConverter.ToSingle(data, IkaguraPart));
            Assert.Equal(0.25f, BitConverter.ToSingle(data, IkaguraPart + 4));
            Assert.Equal(-2f, BitConverter.ToSingle(data, IkaguraPart + 8));
        }

        [Fact]
        public void BinFileRules()
        {
            Assert.Equal(0x44, BinFile.GetCharacterOffset("Asuka"));
            Assert.Equal(0x3344, BinFile.GetCharacterOffset("Kagura"));
            Assert.Equal(0, BinFile.GetCharacterOffset("Nobody"));

            BinFile file = new BinFile("\\data.bin");
            file.fileDataBytes = new byte[12];
            Assert.Throws<FormatException>(() => file.SetStringValue("", 0, 0, 4));
            Assert.Equal(new byte[12], file.fileDataBytes);
        }
    }
}
