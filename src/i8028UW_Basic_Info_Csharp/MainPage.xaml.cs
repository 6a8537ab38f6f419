/*
 * Shows the native library's version and build date when the page is built. It initializes the
 * module in the slot chosen in slot_cbx and shows that module's firmware version, and loads the
 * page chosen in Fun_cbx into grid_fm. The slot field links the two combo boxes: each function
 * page receives the last slot chosen as its navigation parameter.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace i8028UW_Basic_Info_Csharp
{
    public sealed partial class MainPage : Page
    {
        short slot = 0;

        public MainPage()
        {
            this.InitializeComponent();

            // X4 prints the short as four uppercase hex digits, so 0x0102 shows as 0102.
            Library_ver_txt.Text = string.Format("{0:X4}", pac_i8028UNet.pac8028U.LibVersion());
            Library_date_txt.Text = pac_i8028UNet.pac8028U.LibDate();
        }

        //-------------Change select option to test function (fun_cbx,slot_cbx)-------------//
        private void slot_cbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            short t;
            t = 0;
            slot = (short)slot_cbx.SelectedIndex;

            // A zero return means success; only then is the firmware version read and shown.
            if (pac_i8028UNet.pac8028U.Init(slot) == 0)
            {
                pac_i8028UNet.pac8028U.FirmwareVersion(slot, ref t);
                FW_ver_txt.Text = string.Format("{0:X4}", t);
                Status_txt.Text = "Init OK!!";
            }
            else
                Status_txt.Text="Init Failed!!";
            
        }
        //---------------------------------------------------------//

        private void Fun_cbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch (Fun_cbx.SelectedIndex)
            {
                case 0: //AO Output
                    grid_fm.Navigate(typeof(Pages.AO_Output),slot);
                    break;
                case 1:  //Power-On Value
                    grid_fm.Navigate(typeof(Pages.Powerr_on),slot);
                    break;
                case 2:  //Safe Value
                    grid_fm.Navigate(typeof(Pages.Safe_value),slot);
                    break;
            }//End of switch
        }//End of Fun_cbx_SelectionChanged

        private void Exit_btn_Click(object sender, RoutedEventArgs e)
        {
            App.Current.Exit();
        }
    }
}
