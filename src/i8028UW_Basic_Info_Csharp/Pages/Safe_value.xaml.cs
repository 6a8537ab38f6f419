/*
 * Writes safe analog output values and watchdog settings to the module in the slot passed in by
 * navigation. Navigation stores the slot. Each of eight set buttons maps its name to a channel
 * index, then sends that channel's selected range and typed value through WriteSafe_AO. The
 * watchdog button turns two check boxes into 0 or 1 and sends them with a parsed timeout.
 * OnNavigatedTo must run before either click, or slot stays 0.
 */
namespace i8028UW_Basic_Info_Csharp.Pages
{
    using global::System;
    using global::System.Diagnostics;
    using global::Windows.Foundation;
    using global::Windows.Foundation.Collections;
    using global::Windows.UI.Xaml;
    using global::Windows.UI.Xaml.Controls;
    using global::Windows.UI.Xaml.Controls.Primitives;
    using global::Windows.UI.Xaml.Data;
    using global::Windows.UI.Xaml.Input;
    using global::Windows.UI.Xaml.Markup;
    using global::Windows.UI.Xaml.Media;
    using global::Windows.UI.Xaml.Navigation;
    using pac_i8028UNet;
    
    
    public sealed partial class Safe_value: global::Windows.UI.Xaml.Controls.Page
    {
        /// <summary>
        /// Slot from navigation, used by both module calls.
        /// </summary>
        private short slot;
        private ComboBox[] range_cbx;
        private TextBox[] data_txt;



        public Safe_value()
        {
            this.InitializeComponent();
            // Position n in both arrays must match button O{n}_btn; built after
            // InitializeComponent, when the named controls exist.
            range_cbx = new ComboBox[] { R0_cbx, R1_cbx, R2_cbx, R3_cbx, R4_cbx, R5_cbx, R6_cbx, R7_cbx };
            data_txt = new TextBox[] { D0_txt, D1_txt, D2_txt, D3_txt, D4_txt, D5_txt, D6_txt, D7_txt };
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // The parameter must be a boxed short, since unboxing to any other type throws
            // InvalidCastException.
            slot = (short)e.Parameter;
        }

        private void set_btn_Click(object sender, RoutedEventArgs e)
        {
            short index = 0;
            Button b = sender as Button;
            // Any other button name keeps index 0, so channel 0 is written.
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
                default:  break;
            }
            // SelectedIndex is -1 when nothing is selected, so range becomes -1.
            short range = (short)range_cbx[index].SelectedIndex;
            // Empty or non-numeric text writes nothing.
            float value;
            if (!float.TryParse(data_txt[index].Text, out value))
                return;

            pac_i8028UNet.pac8028U.WriteSafe_AO(slot, index, range, value);
        }

        private void WDR_btn_Click(object sender, RoutedEventArgs e)
        {
            short _WDT_chk = 0;
            short _over_chk = 0;
            // Each flag is sent as 1 when checked and 0 otherwise.
            if (WDT_chk.IsChecked.Value)
                _WDT_chk = 1;
            else
                _WDT_chk = 0;
            if (over_chk.IsChecked.Value)
                _over_chk = 1;
            else
                _over_chk = 0;

            // The timeout must parse as 0 to 65535; empty or out-of-range text sets nothing.
            UInt16 timeout;
            if (!UInt16.TryParse(Timeout_txt.Text, out timeout))
                return;
            pac8028U.SetModuleWDTConfig(slot, _WDT_chk, timeout, _over_chk);
        }
    }
}
