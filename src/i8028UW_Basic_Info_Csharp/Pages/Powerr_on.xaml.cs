/*
 * Sets, for the module in the slot passed on navigation, the value each of eight analog outputs
 * takes at power-on, and whether those power-on values are enabled. Each channel has a range combo
 * box, a value text box and a set button. The clicked button's name picks the channel, and
 * OnNavigatedTo must have stored the slot before any click.
 */
using pac_i8028UNet;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Navigation;

namespace i8028UW_Basic_Info_Csharp.Pages
{
    public sealed partial class Powerr_on : Page
    {
        private short slot;
        private ComboBox[] range_cbx;
        private TextBox[] data_txt;

        public Powerr_on()
        {
            this.InitializeComponent();
            // Index i of range_cbx and data_txt both belong to channel i, as O0_btn..O7_btn do.
            range_cbx = new ComboBox[] { R0_cbx, R1_cbx, R2_cbx, R3_cbx, R4_cbx, R5_cbx, R6_cbx, R7_cbx };
            data_txt = new TextBox[] { D0_txt, D1_txt, D2_txt, D3_txt, D4_txt, D5_txt, D6_txt, D7_txt };
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // e.Parameter must be a boxed short, because any other type makes this unboxing cast
            // throw.
            slot = (short)e.Parameter;
        }

        private void set_btn_Click(object sender, RoutedEventArgs e)
        {
            short index = 0;
            Button b = sender as Button;
            // A sender whose name matches no case keeps index 0, so it writes channel 0.
            switch (b.Name)
            {
                case "O0_btn": index = 0; break;
                case "O1_btn": index = 1; break;
                case "O2_btn": index = 2; break;
                case "O3_btn": index = 3; break;
                case "O4_btn": index = 4; break;
                case "O5_btn": index = 5; break;
                case "O6_btn": index = 6; break;
                case "O7_btn": index = 7; break;
            }
            // The combo index is the range code; empty or non-numeric text writes nothing.
            float value;
            if (!float.TryParse(data_txt[index].Text, out value))
                return;
            pac8028U.WritePowerOn_AO(slot, index, (short)range_cbx[index].SelectedIndex, value);
        }

        private void PowerOn_btn_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, and .Value throws while the box is indeterminate. A
            // checked box sends 1 and an unchecked one sends 0.
            pac8028U.SetPowerOnEnableStatus(slot, (short)(PowerOn_chk.IsChecked.Value ? 1 : 0));
        }
    }
}
