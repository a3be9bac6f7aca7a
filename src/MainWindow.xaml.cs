/*
 * Fills three combo boxes with every value of the find-type, store-name and store-location enums,
 * and on a button click looks up the chosen certificate's private key container name and shows it.
 * The selections pass to CertificateData as enum names, KeyBrowser does the lookup, and any
 * exception ends in an error message box instead of the text box.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows;

namespace FindPrivateKeyWpf
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            var findTypes = Enum.GetValues(typeof(X509FindType)).Cast<X509FindType>().ToList();
            cbFindType.ItemsSource = findTypes;
            // The defaults search by subject name in the machine's personal store.
            cbFindType.SelectedItem = X509FindType.FindBySubjectName;

            var lstStoreNames = Enum.GetValues(typeof(StoreName)).Cast<StoreName>().ToList();
            cbStoreName.ItemsSource = lstStoreNames;
            cbStoreName.SelectedItem = StoreName.My;

            var lstStoreLocation = Enum.GetValues(typeof(StoreLocation)).Cast<StoreLocation>().ToList();
            cbStoreLocation.ItemsSource = lstStoreLocation;
            cbStoreLocation.SelectedItem = StoreLocation.LocalMachine;
        }



        private void btnGetUniqueName_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // SelectedValue holds the enum value itself, so ToString yields its name, which
                // CertificateData parses back.
                var cd = new CertificateData(
                    cbStoreName.SelectedValue.ToString(),
                    cbStoreLocation.SelectedValue.ToString(),
                    tbSubjectName.Text,
                    cbFindType.SelectedValue.ToString()
                    );

                var kb = new KeyBrowser();
                string uniqueName = "File name: " + kb.GetUniqueName(cd) + ".exe ";
                // For machine-wide keys, the key folder is added below the name.
                if ((StoreLocation)cbStoreLocation.SelectedValue == StoreLocation.LocalMachine)
                {
                    uniqueName = uniqueName + Environment.NewLine + Environment.NewLine + "Location: C:\\ProgramData\\Microsoft\\Crypto\\Keys";
                }
                tbUniqueName.Text = uniqueName;
            }
            catch (Exception ex)
            {
                string msgError = ex.Message;
                // Only one level of inner exception is shown.
                if (ex.InnerException != null)
                {
                    msgError = msgError + Environment.NewLine + ex.InnerException.Message;
                }
                MessageBox.Show(msgError, "Error!", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

    }
}
