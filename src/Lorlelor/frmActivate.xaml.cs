/*
 * Activates the program by sending the entered code to a validation endpoint, taking a
 * confirmation value from the reply, and saving that value, an encrypted hardware ID and an
 * encrypted timestamp to an XML license file under the roaming application data folder.
 * cmdOK_Click runs ActionActivation, which calls RegisterCertification when a confirmation is
 * found. RegisterCertification writes the file and then calls RegisteringByOnline to send the code
 * and confirmation back to the same endpoint. The dialog reports true once ActionActivation
 * returns, whether or not a confirmation came back. An exception from a request or a file write
 * leaves the handler before DialogResult is set.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using System.Xml;

namespace Lorlelor
{
    /// <summary>
    /// Interaction logic for frmActivate.xaml
    /// </summary>
    public partial class frmActivate : Window
    {
        public frmActivate()
        {
            InitializeComponent();
            // Applies the theme name held in App.Theme to this window.
            DevExpress.Xpf.Core.ThemeManager.SetThemeName(this, App.Theme);
        }

        private void cmdOK_Click(object sender, RoutedEventArgs e)
        {
            // The length is tested before trimming, so surrounding spaces count toward the
            // five-character minimum; ActionActivation trims afterwards.
            if (txtActivationCode.Text.Length < 5)
            { 
                    MessageBox.Show("Please enter valid activation code", App.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
            }
            ActionActivation();
            DialogResult = true;
            Close();
        }

        private void cmdCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void ActionActivation()
        {
            string strActivationCode = txtActivationCode.Text.Trim();
            // Local clock ticks as text, so each request carries a different timeticket value.
            string timeTicket = DateTime.Now.Ticks.ToString();

            // Activiation step 1 : Registorate : target[string], timeticket [Long]
            string strBaseAddress = "https://www.activation-server.example/Activation_Code_Validate.php";
            // Both values are escaped so that characters such as '&' or '=' in the code cannot
            // break the query string.
            string strHttpString = "?target=" + Uri.EscapeDataString(strActivationCode) + "&timeticket=" + Uri.EscapeDataString(timeTicket);
            // strActivationCode, try to connect to certificated server
            WebRequest HttpWReq = WebRequest.Create(strBaseAddress + strHttpString);
            // A null proxy sends the request directly rather than through the system proxy.
            HttpWReq.Proxy = null;
            HttpWReq.Credentials = CredentialCache.DefaultCredentials;
            // GetResponse throws a WebException on a connection failure or an error status.
            // Nothing here catches it, so it leaves cmdOK_Click.
            HttpWebResponse HttpWResp = (HttpWebResponse)HttpWReq.GetResponse();
            Stream ReceiveStream = HttpWResp.GetResponseStream();
            System.IO.StreamReader readStream = new System.IO.StreamReader(ReceiveStream);
            // recive the value of the result
            string strReturnValue = readStream.ReadToEnd();
            // Reader, stream and response are closed in that order once the whole body has been
            // read.
            readStream.Close();
            ReceiveStream.Close();
            HttpWResp.Close();
            // Extract the Confirmation value from recive value
            string confirmation = "";
            // LastIndexOf picks the last tag pair in the reply. If the closing tag is absent,
            // endpos is -1, the test below fails and confirmation stays empty.
            int startpos = strReturnValue.LastIndexOf("<confirmation>");
            int endpos = strReturnValue.LastIndexOf("</confirmation>");
            if (endpos > startpos)
            {
                confirmation = strReturnValue.Substring(startpos + 9, endpos - startpos - 9);
            }

            // Acrivation step 2
            if (confirmation.Length > 4)
            {
                // Only a confirmation longer than four characters is stored. An empty or shorter
                // one leaves no license file and skips the second request.
                RegisterCertification(confirmation);
            }
        }
        private void RegisterCertification(string confirmation)
        {
            // Creae the file hardware lock.xml
            // Check the exist file, if exist then delete needlessly this file.
            string strFileName = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            // Adds a trailing backslash if the folder path lacks one, so the subfolder name joins
            // correctly.
            if (strFileName.Substring(strFileName.Length - 1) != @"\")
            {
                strFileName = strFileName + @"\";
            }
            strFileName = strFileName + @"dotnetyaohao\";
            // CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(strFileName);
            strFileName = strFileName + "Hardware Lock.xml";
            FileInfo f = new FileInfo(strFileName);
            // Any old license file is removed first. If deletion fails, the user is told and the
            // method returns without writing the file or calling RegisteringByOnline.
            if (f.Exists)
            {
                try
                {
                    f.Delete();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Cannot Delete file '" + strFileName + "'\r\n" + ex.Message, App.Title, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }
            }
            f = null;
            // Encrypt the mack
            string mail = License.Status.GetHardwareID(true, true, false, false);
            mail = App.EncryptString(mail);
            // Fourteen digits, year down to second, from local time, encrypted before storage like
            // the hardware ID.
            string dt = string.Format("{0:yyyyMMddHHmmss}", DateTime.Now);
            dt = App.EncryptString(dt);
            // Actual Writing of the Xml
            XmlTextWriter xwr = new XmlTextWriter(strFileName, null);
            xwr.Formatting = Formatting.Indented;
            xwr.WriteStartDocument(false);
            xwr.WriteComment("This file is auto generated, any modifications will lead to the software refusing");
            // Layout: a License root holding Appname and Keys, and Keys holds three Key elements:
            // Id 1 for the confirmation, Id 2 for the hardware ID and Id 3 for the timestamp.
            xwr.WriteStartElement("License");
            xwr.WriteElementString("Appname", null, "DotNetLorleLor");
            xwr.WriteStartElement("Keys");
            // key Start
            xwr.WriteStartElement("Key");
            xwr.WriteElementString("Id", "1");
            xwr.WriteElementString("Data", confirmation);
            xwr.WriteEndElement();
            // key end
            xwr.WriteStartElement("Key");
            xwr.WriteElementString("Id", "2");
            xwr.WriteElementString("Data", mail);
            xwr.WriteEndElement();
            xwr.WriteStartElement("Key");
            xwr.WriteElementString("Id", "3");
            xwr.WriteElementString("Data", dt);
            xwr.WriteEndElement();

            xwr.WriteEndElement();

            xwr.Flush();
            xwr.WriteEndElement();
            xwr.Flush();
            xwr.Close();
            // Runs only after the writer is closed, so the file is complete on disk before the
            // second request.
            RegisteringByOnline(confirmation);
        }
        private void RegisteringByOnline(string key)
        {
            // The target sent is the trimmed activation code and the confirmation joined by '@'.
            string strTarget = txtActivationCode.Text.Trim() + "@" + key;
            string timeTicket = DateTime.Now.Ticks.ToString();

            // strActivationCode, try to connect to certificated server
            string strBaseAddress = "https://www.activation-server.example/Activation_Code_Validate.php";
            string strHttpString = "?target=" + Uri.EscapeDataString(strTarget) + "&timeticket=" + Uri.EscapeDataString(timeTicket);
            WebRequest HttpWReq = WebRequest.Create(strBaseAddress + strHttpString);
            HttpWReq.Proxy = null;
            HttpWReq.Credentials = CredentialCache.DefaultCredentials;
            HttpWebResponse HttpWResp = (HttpWebResponse)HttpWReq.GetResponse();
            Stream ReceiveStream = HttpWResp.GetResponseStream();
            System.IO.StreamReader readStream = new System.IO.StreamReader(ReceiveStream);
            // recive the value of the result
            string result = readStream.ReadToEnd();
            readStream.Close();
            ReceiveStream.Close();
            HttpWResp.Close();
        }
    }
}
