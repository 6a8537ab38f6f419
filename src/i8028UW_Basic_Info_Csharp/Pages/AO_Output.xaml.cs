/*
 * Reads calibration codes from, and writes output values to, the eight analog-output channels of
 * one slot. The navigation parameter sets the slot, which every hardware call then uses. Changing
 * a channel's range combo box loads that channel's gain and offset codes into its text boxes. A
 * channel's button writes its data text as an output value, using the range currently selected for
 * that channel.
 */
using i8028UW_Basic_Info_Csharp;
using pac_i8028UNet;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Controls.Primitives;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml.Input;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Navigation;

namespace i8028UW_Basic_Info_Csharp.Pages
{
    public sealed partial class AO_Output : Page
    {
        /// <summary>
        /// Set from the navigation parameter.
        /// </summary>
        private short slot = 0;
        private ComboBox[] range_cbx;
        private TextBox[] gain_txt;
        private TextBox[] offset_txt;
        private TextBox[] data_txt;
        public AO_Output()
        {
            this.InitializeComponent();
            // Array position equals channel number (R3_cbx is index 3), so handlers index all four
            // arrays with one ch_no.
            range_cbx = new ComboBox[] { R0_cbx, R1_cbx, R2_cbx, R3_cbx, R4_cbx, R5_cbx, R6_cbx, R7_cbx };
            gain_txt = new TextBox[] { G0_txt, G1_txt, G2_txt, G3_txt, G4_txt, G5_txt, G6_txt, G7_txt };
            offset_txt = new TextBox[] { O0_txt, O1_txt, O2_txt, O3_txt, O4_txt, O5_txt, O6_txt, O7_txt };
            data_txt = new TextBox[] { D0_txt, D1_txt, D2_txt, D3_txt, D4_txt, D5_txt, D6_txt, D7_txt };
        }
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            base.OnNavigatedTo(e);
            // Unboxing needs the parameter to be a boxed short; a boxed int or null throws here.
            slot = (short)e.Parameter;
        }
        private void Range_cbx_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            short ch_no = 0, range_code = 0;
            ushort gain_code = 0;
            short offset_code = 0;
            var range_cbx = sender as ComboBox;
            // A name outside R0_cbx to R7_cbx leaves ch_no at 0, so the codes go to channel 0's
            // boxes.
            switch (range_cbx.Name)
            {
                case "R0_cbx": ch_no = 0; break;
                case "R1_cbx": ch_no = 1; break;
                case "R2_cbx": ch_no = 2; break;
                case "R3_cbx": ch_no = 3; break;
                case "R4_cbx": ch_no = 4; break;
                case "R5_cbx": ch_no = 5; break;
                case "R6_cbx": ch_no = 6; break;
                case "R7_cbx": ch_no = 7; break;
            }
            // The item position is the range code, and -1 when nothing is selected.
            range_code = (short)range_cbx.SelectedIndex;
            // The gain and offset codes come back through the ref arguments.
            pac8028U.ReadGainOffset(slot, ch_no, range_code, ref gain_code, ref offset_code);
            gain_txt[ch_no].Text = gain_code.ToString();
            offset_txt[ch_no].Text = offset_code.ToString();
        }
        private void Set_btn_Click(object sender, RoutedEventArgs e)
        {
            short ch_no = 0;
            var btn = sender as Button;
            // A name outside O0_btn to O7_btn falls back to channel 0.
            switch (btn.Name)
            {
                case "O0_btn": ch_no = 0; break;
                case "O1_btn": ch_no = 1; break;
                case "O2_btn": ch_no = 2; break;
                case "O3_btn": ch_no = 3; break;
                case "O4_btn": ch_no = 4; break;
                case "O5_btn": ch_no = 5; break;
                case "O6_btn": ch_no = 6; break;
                case "O7_btn": ch_no = 7; break;
            }
            // Empty or non-numeric text writes nothing.
            float value;
            if (!float.TryParse(data_txt[ch_no].Text, out value))
                return;
            // The range is the index selected in the same channel's combo box.
            pac8028U.WriteAO(slot, ch_no, (short)range_cbx[ch_no].SelectedIndex, value);
        }
    }
}
