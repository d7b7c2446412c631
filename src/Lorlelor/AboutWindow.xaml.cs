/*
 * Builds the About window by showing the running assembly's version without its last component and
 * a license label chosen by App.License(). Pressing a mouse button on the about image closes the
 * window.
 */
namespace Lorlelor {
    using System;
    using System.Windows;
    using System.Windows.Controls;
    
    
    /// <summary>
    /// AboutWindow
    /// </summary>
    public partial class AboutWindow : System.Windows.Window {
        
        public AboutWindow() {
            string VersionText = String.Empty;
            this.InitializeComponent();
            VersionText = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            VersionText = VersionText.Substring(0, VersionText.LastIndexOf('.'));
            lblVersion.Content = "Version " + VersionText;
            if (App.License() == LicenseType.None) {
                lblLicense.Content = (string) ("Demo Mode ");
            }
            if (App.License() == LicenseType.Hire) {
                //License Validation
                bool ValidLicense = false;
                int function2start = License.Status.currentDate();
                int Diff = License.Status.NumberofDaysDiff();
                string LicenseDays = "Activate from " + Diff.ToString() + " days old to " + function2start.ToString() + " days old.";
                // The expiry text replaces the range text when Diff is past function2start or is
                // zero. For example, Diff 40 and function2start 30 shows "Activation license has
                // Expired!".
                if (Diff > function2start || Diff == 0) {
                    LicenseDays = "Activation license has Expired!";
                }
                //Old License Validation
                if (App.ActivationLicense.Length > 30) {
                    //License Type
                    if (App.ActivationLicense.Substring(27, 1) == "P" && App.LicenseHardwareID == License.Status.GetHardwareID(true, true, false, false)) {
                        //License Not Expire and License HardwareID validation
                        if (function2start >= Diff) {
                            // Valid needs all of these: an activation string longer than 30
                            // characters, "P" at index 27, a matching hardware ID, and Diff not
                            // past function2start.
                            ValidLicense = true;
                        }
                    }
                }
                else {
                    ValidLicense = false;
                }
                if (ValidLicense == false) { //return warning if License expire or license ID don't match
                    lblLicense.Content = "Invalid License";
                }
                else {//return ok if License not expire
                    lblLicense.Content = "License ";
                }
                // Appends to the prefix, giving for example "License Activate from 10 days old to
                // 30 days old."
                lblLicense.Content += LicenseDays;
            }
            if (App.License() == LicenseType.HASP) {
                lblLicense.Content = "Rental Mode";
            }
        }
        
        /// <summary>
        /// Any mouse button press on the image closes the window.
        /// </summary>
        private void imgAbout_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.Close();
        }
    }
}
