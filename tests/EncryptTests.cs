/*
 * Tests of "Прати", which writes the checked return to a text file in the payer's year folder and
 * encrypts it into a .crp. Keys lays out the recipient .cer and the payer's .pfx and .loz under
 * the folder given in MPPP_PRIJAVI. The tests check the output lines, and they take the .crp apart
 * with the recipient's private key to verify the content and the signature. They also check that
 * missing, doubled or mismatched keys stop the encryption, and that "disketa" copies the .crp to a
 * chosen drive.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using WindowsApplication1;
using Xunit;

namespace Tests
{
    public class EncryptTests
    {
        /// <summary>
        /// Output files are read as code page 1251, so Cyrillic text compares exactly with the
        /// sample.
        /// </summary>
        static readonly Encoding cp1251 = Encoding.GetEncoding(1251);
        // a dot in the returns folder's path, as in a home folder such as /home/ana.petrova
        static string Folder => Path.Combine(Ui.Dir, "ana.petrova", "prijavi");
        static string Year => Path.Combine(Folder, "4030999123458", "2025");
        static string PayerKeys => Path.Combine(Folder, "4030999123458", "kod");

        /// <summary>
        /// The keys where savePateka installs them: the УЈП .cer in kod, the payer's .pfx and .loz
        /// in the tax number's kod.
        /// </summary>
        static void Keys(string pfx = "obvrznik_4030999123458.pfx")
        {
            // Every key path below is built from Folder, which is the same folder put into
            // MPPP_PRIJAVI.
            Environment.SetEnvironmentVariable("MPPP_PRIJAVI", Folder);
            Directory.CreateDirectory(Path.Combine(Folder, "kod"));
            Directory.CreateDirectory(PayerKeys);
            Directory.CreateDirectory(Year);
            File.Copy(Ui.Sample("ujp.cer"), Path.Combine(Folder, "kod", "ujp.cer"), true);
            // pfx picks which sample certificate is installed as obvrznik.pfx. The mismatch test
            // passes one issued for another tax number.
            File.Copy(Ui.Sample(pfx), Path.Combine(PayerKeys, "obvrznik.pfx"), true);
            File.Copy(Ui.Sample("obvrznik.loz"), Path.Combine(PayerKeys, "obvrznik.loz"), true);
        }

        static Form1 CheckAndSend()
        {
            Form1 f = CheckTests.Check();
            Ui.Shown.Clear();
            Ui.Handler(f, "pratiBtn_Click");
            return f;
        }

        [Fact]
        public void Send_WritesTheOutputFileAndEncryptsIt()
        {
            Ui.Run(() =>
            {
                Keys();
                Form1 f = CheckAndSend();
                // The first message shown asks to confirm the output file name.
                Assert.Contains("Дали сакате да се запише фајлот MPI3_4030999123458_2025_03_01_01.txt?", Ui.Shown[0]);
                Assert.Contains("Успешна енкрипција!", Ui.Last);
                Assert.True(Ui.Get<Button>(f, "disketa").Enabled);
                string[] lines = File.ReadAllLines(Path.Combine(Year, "MPI3_4030999123458_2025_03_01_01.txt"), cp1251);
                string[] sample = File.ReadAllLines(Ui.Sample("MPI3_sample.txt"), cp1251);
                Assert.Equal(12, lines.Length);
                Assert.Equal(sample[0], lines[0]);
                // The check filled in the person count 4 and the total 41866.75, which MPP.txt
                // left out.
                Assert.Equal("03;2025;01;01;4;41866.75;", lines[1]);
                Assert.Equal(sample[2], lines[2]);
                // Empty fields are written as 0.00, so the sample's ";;" is turned into ";0.00;"
                // before field 1 is compared.
                Assert.Equal(sample[3].Replace(";;", ";0.00;").Split(';')[1], lines[3].Split(';')[1]);
                Assert.Equal("44609.00", lines[4].Split(';')[15]);
                Assert.Equal(new string('*', 35), lines[8]);
                Assert.Equal("01;01;4;41866.75;", lines[9]);
                Assert.StartsWith("115000.00;5000.00;120000.00;177664.00;32579.00;12997.00;6150.00;1156.00;8680.00;2460.00;1025.00;", lines[10]);
                Assert.Equal(Application.ProductVersion, lines[11]);
                Assert.True(File.Exists(Path.Combine(Year, "MPI3_4030999123458_2025_03_01_01.crp")));
                // the encryption lets go of the output file
                new FileStream(Path.Combine(Year, "MPI3_4030999123458_2025_03_01_01.txt"), FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
            });
        }

        [Fact]
        public void ReturnWithoutRows_IsSavedAndSent()
        {
            Ui.Run(() =>
            {
                Keys();
                string[] sample = File.ReadAllLines(Ui.Sample("MPI3_sample.txt"), cp1251);
                // The first 3 lines are kept and the lines from index 8 on, so the person rows are
                // dropped. The output then has 3 + 4 = 7 lines.
                File.WriteAllLines(Path.Combine(Ui.Dir, "MPP.txt"), sample.Take(3).Concat(sample.Skip(8)), cp1251);
                Form1 f = Ui.Start();
                Ui.Handler(f, "vcitajBtn_Click");
                Ui.Handler(f, "proveriBtn_Click");
                Ui.Shown.Clear();
                // A return without rows has to be saved through the interim save before it can be
                // sent.
                Ui.Handler(f, "zapisi_megu_sostojba");
                Assert.Contains("Фајлот е успешно запишан", Ui.Last);
                Ui.Handler(f, "pratiBtn_Click");
                Assert.Contains("Успешна енкрипција!", Ui.Last);
                Assert.Equal(7, File.ReadAllLines(Path.Combine(Year, "MPI3_4030999123458_2025_03_01_01.txt")).Length);
            });
        }

        [Fact]
        public void SendThatFails_SaysSo()
        {
            Ui.Run(() =>
            {
                Keys();
                Form1 f = CheckTests.Check();
                Ui.Shown.Clear();
                // the year folder is gone by the time the file is written
                Ui.Plan.Enqueue(w => { Directory.Delete(Year, true); Ui.Click(w, "Yes"); });
                Ui.Handler(f, "pratiBtn_Click");
                Assert.Contains("Грешка при запишување на излезниот фајл", Ui.Last);
            });
        }

        [Fact]
        public void Crp_DecryptsWithTheRecipientKeyAndItsSignatureVerifies()
        {
            Ui.Run(() =>
            {
                Keys();
                CheckAndSend();
                byte[] txt = File.ReadAllBytes(Path.Combine(Year, "MPI3_4030999123458_2025_03_01_01.txt"));
                byte[] crp = File.ReadAllBytes(Path.Combine(Year, "MPI3_4030999123458_2025_03_01_01.crp"));
                X509Certificate2 ujp = new X509Certificate2(Ui.Sample("ujp_private.pfx"), "ujp", X509KeyStorageFlags.Exportable);
                RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
                rsa.ImportParameters(((RSA)ujp.PrivateKey).ExportParameters(true));
                // n is the RSA key size in bytes. The .crp holds the RSA-encrypted key in n bytes,
                // then the IV in n bytes, then 5 digits giving the signature's length, then the
                // Base64 signature, then the TripleDES ciphertext. For example, with a 2048-bit
                // key, n = 256, the digits start at 512 and the signature starts at 517.
                int n = rsa.KeySize / 8;
                // false selects PKCS#1 v1.5 padding instead of OAEP.
                byte[] key = rsa.Decrypt(crp.Take(n).ToArray(), false);
                byte[] iv = rsa.Decrypt(crp.Skip(n).Take(n).ToArray(), false);
                int len = int.Parse(cp1251.GetString(crp, 2 * n, 5));
                string potpis = cp1251.GetString(crp, 2 * n + 5, len);
                byte[] sodrzina = crp.Skip(2 * n + 5 + len).ToArray();

                TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
                // The decryptor uses the provider's default mode and padding, CBC and PKCS7, and
                // must give back the text file's exact bytes.
                byte[] dekriptirano = des.CreateDecryptor(key, iv).TransformFinalBlock(sodrzina, 0, sodrzina.Length);
                Assert.Equal(txt, dekriptirano);

                // The signature is detached (true) and covers the text decoded from 1251 and then
                // encoded as UTF-16, so verification has to build the same bytes.
                // CheckSignature(true) checks the signature only, not the certificate chain.
                SignedCms cms = new SignedCms(new ContentInfo(Encoding.Unicode.GetBytes(cp1251.GetString(txt))), true);
                cms.Decode(Convert.FromBase64String(potpis));
                cms.CheckSignature(true);
                Assert.Contains("CN=4030999123458", cms.SignerInfos[0].Certificate.Subject);
            });
        }

        [Fact]
        public void MissingDoubledOrWrongKeys_StopBeforeEncryption()
        {
            Ui.Run(() =>
            {
                Keys();
                Form1 f = CheckTests.Check();
                // Each attempt must show the expected message and must never reach the success
                // message.
                Action<string> prati = ocekuvano =>
                {
                    Ui.Shown.Clear();
                    Ui.Handler(f, "pratiBtn_Click");
                    Assert.Contains(ocekuvano, string.Join("\n", Ui.Shown));
                    Assert.DoesNotContain("Успешна енкрипција!", string.Join("\n", Ui.Shown));
                };
                // The steps run in order, and each key fault is made on top of what the earlier
                // steps left: two .cer files, then no kod folder, then no payer .pfx, then two
                // .loz files, then none, and finally a .pfx whose certificate carries another tax
                // number.
                File.Copy(Ui.Sample("ujp.cer"), Path.Combine(Folder, "kod", "ujp2.cer"));
                prati("постојат повеќе кодови за идентификација");
                Directory.Delete(Path.Combine(Folder, "kod"), true);
                prati("нема код за идентификација");
                Keys();
                File.Delete(Path.Combine(PayerKeys, "obvrznik.pfx"));
                prati("\\4030999123458\\kod\\ нема код за идентификација");
                Keys();
                File.Copy(Ui.Sample("obvrznik.loz"), Path.Combine(PayerKeys, "druga.loz"));
                prati("постојат повеќе лозинки");
                File.Delete(Path.Combine(PayerKeys, "druga.loz"));
                File.Delete(Path.Combine(PayerKeys, "obvrznik.loz"));
                prati("нема датотека со лозинка");
                Keys("obvrznik_4030999000000.pfx");
                prati("не одговара со даночниот број во сертификатото:4030999000000");
                Assert.Contains("Неуспешна енкрипција!", Ui.Last);
            });
        }

        [Fact]
        public void Disketa_CopiesTheCrpToTheChosenDrive()
        {
            Ui.Run(() =>
            {
                Keys();
                string usb = Path.Combine(Ui.Dir, "usb");
                Directory.CreateDirectory(usb);
                Form1 f = CheckTests.Check();
                ComboBox disk = Ui.Get<ComboBox>(f, "disk");
                // The test folder is added as a drive entry and selected.
                disk.SelectedIndex = disk.Items.Add(usb);
                Ui.Handler(f, "disketa_Click");
                // Before any send, copying reports a write error.
                Assert.Contains("Грешка при запишување на медиум", Ui.Last);

                Ui.Handler(f, "pratiBtn_Click");
                Ui.Handler(f, "disketa_Click");
                Assert.Contains("Податоците се префрлени на " + usb, Ui.Last);
                // The copy matches the .crp byte for byte.
                Assert.Equal(File.ReadAllBytes(Path.Combine(Year, "MPI3_4030999123458_2025_03_01_01.crp")),
                    File.ReadAllBytes(Path.Combine(usb, "MPI3_4030999123458_2025_03_01_01.crp")));
            });
        }
    }
}
