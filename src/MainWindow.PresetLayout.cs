/*
 * Keeps the window's shared editing controls in step with per-preset controls. Each per-preset
 * control is found by name: a preset name, taken from LoadPresetList.Text or from a stored list,
 * plus a fixed suffix such as "____l_GroupGrid_l____". Event handlers copy edited values into
 * per-preset text boxes and combo entries, and many of them call NOT_SAVE_PRESET along the way.
 * LocalPreset_LayoutEdit_func turns a "通常/反転 N倍" scale string into ScaleTransforms on a preset's
 * picture panels. Macro_LPpreset_NotLayoutSetting_func walks the stored layout list in
 * ReturnOrigin_LayoutStorage_Txt to show, save or delete entries. LoadPresetList.Text is shared
 * state: handlers that act on several presets set it to each name in turn before calling the
 * per-preset methods, so it is left on the last one processed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;
using System.Windows.Interop;
using System.Windows.Shell;
using System.Linq;
using static System.Environment;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Microsoft.VisualBasic;

namespace Pix_Lunch
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {

        /// <summary>
        /// Mirrors the folder-mode combo text into the current preset's tFoldT text box. It then
        /// sets the description label, the update and delete buttons, the search box and the
        /// enabled state of LoadingPassList_comboGL to match the chosen mode. Text that matches
        /// none of the four modes is still mirrored but leaves the other controls unchanged.
        /// </summary>
        private void AddFolderMode_AutoSetting_func()
        {

            //フォルダ追加モード
            String DataListText = AddFolderMode_Combo.Text;
            string targetWrapPanelName = LoadPresetList.Text + "____l_GroupGrid_l____";
            // FindName returns null when no element of that name is registered, so the cast gives
            // null and the next member access throws. The preset named in LoadPresetList.Text must
            // therefore have its group panel built.
            WrapPanel targetWrapPanel = (WrapPanel)PictureWrap.FindName(targetWrapPanelName);

            string targetTextWrapName = LoadPresetList.Text + "____l_tFoldT_l____";
            TextBox targetTextW = (TextBox)targetWrapPanel.FindName(targetTextWrapName);
            targetTextW.Text = DataListText;

            // Basic mode hides the update, delete and search controls and disables the pass-list
            // combo; the other three modes enable it.
            if (DataListText == "基本モード")
            {
                LoadingPassList_IndexLabel.Content = "設定フォルダファイルの読込を行わないようにする設定";
                // Stepping to index 1 and back to 0 makes the final assignment an actual change
                // even when 0 was already selected. WPF raises no SelectionChanged when the
                // current index is assigned again.
                LoadingPassList_comboGL.SelectedIndex = 1;
                LoadingPassList_comboGL.SelectedIndex = 0;
                AddFolderMode_UpDateBtn.Visibility = Visibility.Hidden;
                DelFolderMode_UpDateBtn.Visibility = Visibility.Hidden;
                InFolderItem_Search.Visibility = Visibility.Hidden;
                LoadingPassList_comboGL.IsEnabled = false;
            }
            else if (DataListText == "フォルダ追加モード")
            {
                LoadingPassList_IndexLabel.Content = "指定したフォルダ内ファイルを全て登録する設定";
                LoadingPassList_comboGL.SelectedIndex = 1;
                LoadingPassList_comboGL.SelectedIndex = 0;
                AddFolderMode_UpDateBtn.Visibility = Visibility.Visible;
                DelFolderMode_UpDateBtn.Visibility = Visibility.Visible;
                InFolderItem_Search.Visibility = Visibility.Hidden;
                LoadingPassList_comboGL.IsEnabled = true;
            }
            else if (DataListText == "固定フォルダモード")
            {
                LoadingPassList_IndexLabel.Content = "指定フォルダを参照しファイル追加を行う設定";
                LoadingPassList_comboGL.SelectedIndex = 1;
                LoadingPassList_comboGL.SelectedIndex = 0;
                AddFolderMode_UpDateBtn.Visibility = Visibility.Hidden;
                DelFolderMode_UpDateBtn.Visibility = Visibility.Hidden;
                InFolderItem_Search.Visibility = Visibility.Hidden;
                LoadingPassList_comboGL.IsEnabled = true;
            }
            else if (DataListText == "フォルダ内検索モード")
            {
                LoadingPassList_IndexLabel.Content = "指定フォルダ内から条件に一致するファイルのみを追加する設定";
                LoadingPassList_comboGL.SelectedIndex = 1;
                LoadingPassList_comboGL.SelectedIndex = 0;
                // Search mode shows the update button and the search box but keeps the delete
                // button hidden.
                AddFolderMode_UpDateBtn.Visibility = Visibility.Visible;
                DelFolderMode_UpDateBtn.Visibility = Visibility.Hidden;
                InFolderItem_Search.Visibility = Visibility.Visible;
                LoadingPassList_comboGL.IsEnabled = true;
            }

        }

        /// <summary>
        /// Focus loss on the mode combo re-applies the mode layout first and only then calls
        /// NOT_SAVE_PRESET.
        /// </summary>
        private void AddFolderMode_Combo_LostFocus(object sender, RoutedEventArgs e)
        {
            AddFolderMode_AutoSetting_func();
            NOT_SAVE_PRESET();
        }

        /// <summary>
        /// Copies the shared search box text into the current preset's SearchTxt box, so the value
        /// is held per preset while the shared box serves whichever preset is current.
        /// </summary>
        private void InFolderItem_Search_LostFocus(object sender, RoutedEventArgs e)
        {
            NOT_SAVE_PRESET();
            String DataText = InFolderItem_Search.Text;
            string targetWrapPanelName = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel targetWrapPanel = (WrapPanel)PictureWrap.FindName(targetWrapPanelName);

            string targetTextWrapName = LoadPresetList.Text + "____l_SearchTxt_l____";
            TextBox targetTextW = (TextBox)targetWrapPanel.FindName(targetTextWrapName);
            targetTextW.Text = DataText;
        }

        private void UnLoadExtensionSet_List_TextInput(object sender, TextCompositionEventArgs e)
        {
            string targetWrapPanelName = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel targetWrapPanel = (WrapPanel)PictureWrap.FindName(targetWrapPanelName);

            string targetComboName = LoadPresetList.Text + "____l_DisSearchExt_l____";
            ComboBox targetCombo = (ComboBox)targetWrapPanel.FindName(targetComboName);
        }

        /// <summary>
        /// Strips quotes from the first program-path box and writes the result into slot 0 of the
        /// preset's LocalSoftSet combo. The Txt2 and Txt3 handlers below do the same for slots 1
        /// and 2.
        /// </summary>
        private void LocalOpenSoftSet_Txt1_LostFocus(object sender, RoutedEventArgs e)
        {

            string targetWrapPanelName = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel targetWrapPanel = (WrapPanel)PictureWrap.FindName(targetWrapPanelName);

            string targetComboName = LoadPresetList.Text + "____l_LocalSoftSet_l____";
            ComboBox targetCombo = (ComboBox)targetWrapPanel.FindName(targetComboName);

            string xt1 = LocalOpenSoftSet_Txt1.Text;
            // A leading or trailing quote triggers removal of every quote in the string, not just
            // the outer ones: "C:\Tools\app.exe" typed with quotes comes out as C:\Tools\app.exe.
            // A string with only inner quotes is left untouched.
            if (xt1.StartsWith("\""))
            {
                xt1 = xt1.Replace("\"", "");
            }

            if (xt1.EndsWith("\""))
            {
                xt1 = xt1.Replace("\"", "");
            }

            LocalOpenSoftSet_Txt1.Text = xt1;

            xt1 = LocalOpenSoftSet_Txt1.Text;

            // Remove followed by Insert replaces the entry in place. The combo must already hold
            // at least one item, or RemoveAt throws ArgumentOutOfRangeException.
            targetCombo.Items.RemoveAt(0);
            targetCombo.Items.Insert(0, xt1);

            ALLItemsAction_ComboGroup.SelectedIndex = 0;

            return;
        }

        private void LocalOpenSoftSet_Txt2_LostFocus(object sender, RoutedEventArgs e)
        {

            string targetWrapPanelName = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel targetWrapPanel = (WrapPanel)PictureWrap.FindName(targetWrapPanelName);

            string targetComboName = LoadPresetList.Text + "____l_LocalSoftSet_l____";
            ComboBox targetCombo = (ComboBox)targetWrapPanel.FindName(targetComboName);

            string xt1 = LocalOpenSoftSet_Txt2.Text;
            if (xt1.StartsWith("\""))
            {
                xt1 = xt1.Replace("\"", "");
            }
            if (xt1.EndsWith("\""))
            {
                xt1 = xt1.Replace("\"", "");
            }
            LocalOpenSoftSet_Txt2.Text = xt1;

            xt1 = LocalOpenSoftSet_Txt2.Text;

            // Slot 1 is replaced here, so the combo needs at least two items.
            targetCombo.Items.RemoveAt(1);
            targetCombo.Items.Insert(1, xt1);

            ALLItemsAction_ComboGroup.SelectedIndex = 0;

            return;
        }

        private void LocalOpenSoftSet_Txt3_LostFocus(object sender, RoutedEventArgs e)
        {

            string targetWrapPanelName = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel targetWrapPanel = (WrapPanel)PictureWrap.FindName(targetWrapPanelName);

            string targetComboName = LoadPresetList.Text + "____l_LocalSoftSet_l____";
            ComboBox targetCombo = (ComboBox)targetWrapPanel.FindName(targetComboName);

            string xt1 = LocalOpenSoftSet_Txt3.Text;
            if (xt1.StartsWith("\""))
            {
                xt1 = xt1.Replace("\"", "");
            }
            if (xt1.EndsWith("\""))
            {
                xt1 = xt1.Replace("\"", "");
            }
            LocalOpenSoftSet_Txt3.Text = xt1;

            xt1 = LocalOpenSoftSet_Txt3.Text;

            // Slot 2 is replaced here, so the combo needs at least three items.
            targetCombo.Items.RemoveAt(2);
            targetCombo.Items.Insert(2, xt1);

            ALLItemsAction_ComboGroup.SelectedIndex = 0;

            return;
        }

        /// <summary>
        /// Rebuilds the preset's DeepFolder header from four shared controls. The two check box
        /// handlers below and the end of LocalPreset_LayoutEdit_func build the same string.
        /// </summary>
        private void SearchFolderSetteing_comboGL_LostFocus(object sender, RoutedEventArgs e)
        {
            NOT_SAVE_PRESET();
            string targetWrapPanelName = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel targetWrapPanel = (WrapPanel)PictureWrap.FindName(targetWrapPanelName);

            string targetTextWrapName = LoadPresetList.Text + "____l_DeepFolder_l____";
            TextBox targetTextW = (TextBox)targetWrapPanel.FindName(targetTextWrapName);

            bool? xt1 = AutoTextInput_check.IsChecked;
            bool? xt2 = AutoSpaceTextAdd_check.IsChecked;
            String xt3 = SearchFolderSetteing_comboGL.Text;
            string xt4 = LayoutScaleEdit_txt.Text;

            // A nullable bool prints as True, False or nothing, and the two flags are joined with
            // no separator. Both boxes checked, combo text "X" and scale "通常 1.5倍" give "TrueTrue
            // X  通常 1.5倍". Macro_LPpreset_NotLayoutSetting_func reads this back as
            // whitespace-separated tokens, so the two flags form a single token.
            targetTextW.Text = xt1 + "" + xt2 + "  " + xt3 + "  " + xt4;

            return;
        }

        private void SearchFolderSetteing_comboGL_DropDownOpened(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Runs the same header rebuild as the combo focus loss, on every click, so the new check
        /// state is stored at once.
        /// </summary>
        private void AutoTextInput_check_Click(object sender, RoutedEventArgs e)
        {
            string targetWrapPanelName = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel targetWrapPanel = (WrapPanel)PictureWrap.FindName(targetWrapPanelName);
            string targetTextWrapName = LoadPresetList.Text + "____l_DeepFolder_l____";
            TextBox targetTextW = (TextBox)targetWrapPanel.FindName(targetTextWrapName);

            bool? xt1 = AutoTextInput_check.IsChecked;
            bool? xt2 = AutoSpaceTextAdd_check.IsChecked;
            String xt3 = SearchFolderSetteing_comboGL.Text;
            string xt4 = LayoutScaleEdit_txt.Text;

            targetTextW.Text = xt1 + "" + xt2 + "  " + xt3 + "  " + xt4;
            NOT_SAVE_PRESET();
        }

        /// <summary>
        /// Either check box refreshes the whole header, not only its own flag.
        /// </summary>
        private void AutoSpaceTextAdd_check_Click(object sender, RoutedEventArgs e)
        {
            string targetWrapPanelName = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel targetWrapPanel = (WrapPanel)PictureWrap.FindName(targetWrapPanelName);
            string targetTextWrapName = LoadPresetList.Text + "____l_DeepFolder_l____";
            TextBox targetTextW = (TextBox)targetWrapPanel.FindName(targetTextWrapName);

            bool? xt1 = AutoTextInput_check.IsChecked;
            bool? xt2 = AutoSpaceTextAdd_check.IsChecked;
            String xt3 = SearchFolderSetteing_comboGL.Text;
            string xt4 = LayoutScaleEdit_txt.Text;

            targetTextW.Text = xt1 + "" + xt2 + "  " + xt3 + "  " + xt4;
            NOT_SAVE_PRESET();
        }


        /// <summary>
        /// Stores the thumbnail position and the quality text in the preset's TrimPicture box,
        /// separated by two spaces: position P and quality 85 give "P  85".
        /// </summary>
        private void CreateThumb_PosSet_comboGL_LostFocus(object sender, RoutedEventArgs e)
        {
            NOT_SAVE_PRESET();
            string targetWrapPanelName = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel targetWrapPanel = (WrapPanel)PictureWrap.FindName(targetWrapPanelName);

            string targetTextWrapName = LoadPresetList.Text + "____l_TrimPicture_l____";
            TextBox targetTextW = (TextBox)targetWrapPanel.FindName(targetTextWrapName);

            String xt1 = CreateThumb_PosSet_comboGL.Text;
            String xt2 = JpgRenderQset_txt.Text;

            targetTextW.Text = xt1 + "  " + xt2;

            return;
        }

        /// <summary>
        /// Keeps the quality text box in whole numbers: a slider value of 87.6 is formatted, parsed
        /// back and floored to 87. ToString and Parse both use the current culture, so the round
        /// trip keeps the value.
        /// </summary>
        private void JpgRenderQset_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

            string xt1 = JpgRenderQset.Value.ToString();

            double nv = double.Parse(xt1);

            double nv2 = Math.Floor(nv);

            JpgRenderQset_txt.Text = nv2 + "";
        }

        /// <summary>
        /// Writes the same TrimPicture string as the position combo does, then returns
        /// JpgRenderQset_comboGL to its first entry.
        /// </summary>
        private void JpgRenderQset_LostFocus(object sender, RoutedEventArgs e)
        {
            NOT_SAVE_PRESET();
            string targetWrapPanelName = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel targetWrapPanel = (WrapPanel)PictureWrap.FindName(targetWrapPanelName);

            string targetTextWrapName = LoadPresetList.Text + "____l_TrimPicture_l____";
            TextBox targetTextW = (TextBox)targetWrapPanel.FindName(targetTextWrapName);

            String xt1 = CreateThumb_PosSet_comboGL.Text;
            String xt2 = JpgRenderQset_txt.Text;

            targetTextW.Text = xt1 + "  " + xt2;

            JpgRenderQset_comboGL.SelectedIndex = 0;
            return;
        }

        /// <summary>
        /// Parses LayoutScaleEdit_txt as a flip prefix and a scale, and rewrites it in canonical
        /// form. It then applies the scale to the preset's picture panel and to each numbered grid
        /// panel. ButtonType "Reverse" swaps the prefix first; any other value, such as "Now",
        /// applies the text as it stands. The header text is rebuilt at the end so the new scale is
        /// stored with the preset.
        /// </summary>
        public void LocalPreset_LayoutEdit_func(ref String ButtonType)
        {

            string xt1 = LayoutScaleEdit_txt.Text;
            // A bare scale without either prefix, such as "1.5倍", is taken as the normal form.
            if (xt1.StartsWith("通常 ") == false && xt1.StartsWith("反転 ") == false) { xt1 = "通常 " + xt1; }
            // Reverse toggles the prefix: "反転 2倍" becomes "通常 2倍", and "通常 2倍" becomes "反転 2倍".
            if (ButtonType == "Reverse")
            {
                //xt1で要素を置き換えて本要素に戻す方式
                if (xt1.StartsWith("通常 "))
                {
                    xt1 = xt1.Replace("通常 ", "反転 ");
                }
                else if (xt1.StartsWith("反転 "))
                {
                    xt1 = xt1.Replace("反転 ", "通常 ");
                }
            }
            double k = 0;
            String xtr = null;
            // After the normalizing step above, this condition always holds, so k is always parsed
            // here. Removing the prefix and "倍" leaves a number for double.Parse, which throws
            // FormatException on anything else, such as "通常 abc倍". Writing the text back through k
            // gives a canonical form: "通常  1.50倍" becomes "通常 1.5倍".
            if (xt1.StartsWith("通常 ") == true || xt1.StartsWith("反転 ") == true)
            {
                if (xt1.StartsWith("通常 "))
                {
                    xtr = "通常 ";
                    xt1 = xt1.Replace("通常 ", "");
                }
                else if (xt1.StartsWith("反転 "))
                {
                    xtr = "反転 ";
                    xt1 = xt1.Replace("反転 ", "");
                }
                xt1 = xt1.Replace("倍", "");
                k = double.Parse(xt1);

                LayoutScaleEdit_txt.Text = xtr + k + "倍";
            }

            //ここまつで前処理
            string ThumbNameFind = LoadPresetList.Text + "____l_PicWrap_l____";
            WrapPanel targetWrapPanel = (WrapPanel)PictureWrap.FindName(ThumbNameFind);

            // The scale is carried as text and parsed again for each transform, and the minus sign
            // for the flipped form is added to that text.
            string xt = "" + k;
            double nv2 = 1.0;

            //myImgの反転写真
            if (xtr == "反転 ")
            {
                double n1 = double.Parse(xt);
                xt = "-" + xt;
                nv2 = double.Parse(xt);
                ScaleTransform scaleTransform1 =
new ScaleTransform(n1, nv2);

                targetWrapPanel.LayoutTransform = scaleTransform1;
            }
            else
            {
                //myImgの通常写真
                nv2 = double.Parse("" + k);
                // The normal form scales both axes equally, as in ScaleTransform(1.5, 1.5).
                ScaleTransform scaleTransform1 =
new ScaleTransform(nv2, nv2);

                targetWrapPanel.LayoutTransform = scaleTransform1;

            }

            //以下リサイズの概要
            string xt2 = LoadPresetList.Text + "____l_GroupGrid_l____";
            // The grid count comes from the preset's TPtext box, found through PresetGroup_Wrap
            // rather than PictureWrap. That box must hold an integer or int.Parse throws.
            WrapPanel w2 = (WrapPanel)PresetGroup_Wrap.FindName(xt2);
            string LPname2 = LoadPresetList.Text + "____l_TPtext_l____";
            TextBox t2 = (TextBox)w2.FindName(LPname2);
            int OPcount = int.Parse(t2.Text);
            String xt3 = LoadPresetList.Text + "____l_Grid_l____";
            WrapPanel xw3 = (WrapPanel)targetWrapPanel.FindName(xt3 + "1");//グリッドサイズを取求める。
            double Loc_Width = xw3.Width;
            double Loc_Height = xw3.Height;
            String xt4 = LoadPresetList.Text + "____l_Image_l____";
            Image xim = (Image)targetWrapPanel.FindName(xt4 + "1");
            double im_Width = xim.Width;
            double im_Height = xim.Height;

            EditGroupCheckCombo.Items.Clear();
            int ccx = 1;
            // Grids are numbered from 1: OPcount 3 visits grids 1, 2 and 3 and stops when ccx
            // reaches 4, while OPcount 0 runs no pass at all.
            while (OPcount + 1 != ccx)//おすすめプリセットの数を取得して代入して(何個あるか不明なので総当たりで回す)
            {
                WrapPanel PicGrid_Wrap = (WrapPanel)targetWrapPanel.FindName(xt3 + ccx);
                Image PicGrid_img = (Image)PicGrid_Wrap.FindName(xt4 + ccx);

                // Each grid gets its own ScaleTransform with the same factors as the outer panel,
                // so in the 反転 case the grids are mirrored as well.
                if (xtr == "反転 ")
                {
                    // In the flipped case xt holds "-1.5": stripping the minus gives the width
                    // factor 1.5, and parsing xt as it is gives the height factor -1.5.
                    String x1 = xt.Replace("-", "");
                    double n1 = double.Parse(x1);
                    nv2 = double.Parse(xt);
                    ScaleTransform scaleTransform1 =
new ScaleTransform(n1, nv2);

                    PicGrid_Wrap.LayoutTransform = scaleTransform1;
                }
                else
                {
                    nv2 = double.Parse(xt);
                    ScaleTransform scaleTransform1 =
new ScaleTransform(nv2, nv2);

                    PicGrid_Wrap.LayoutTransform = scaleTransform1;
                }

                ccx++;
            }

            // The header is rebuilt from the canonical text written above, in the same layout the
            // focus and click handlers use.
            String xt_RootName = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel w_BaseWrap = (WrapPanel)PictureWrap.FindName(xt_RootName);
            String xt6 = LoadPresetList.Text + "____l_DeepFolder_l____";
            TextBox t_BaseHeadText = (TextBox)w_BaseWrap.FindName(xt6);

            bool? xc1 = AutoTextInput_check.IsChecked;
            bool? xc2 = AutoSpaceTextAdd_check.IsChecked;
            String xc3 = SearchFolderSetteing_comboGL.Text;
            string xc4 = LayoutScaleEdit_txt.Text;

            t_BaseHeadText.Text = xc1 + "" + xc2 + "  " + xc3 + "  " + xc4;
        }

        /// <summary>
        /// Calls NOT_SAVE_PRESET, then toggles the flip prefix of the scale text and re-applies it.
        /// </summary>
        private void LayoutReverse_btn_Click(object sender, RoutedEventArgs e)
        {
            NOT_SAVE_PRESET();
            string ButtonType = "Reverse";
            LocalPreset_LayoutEdit_func(ref ButtonType);
        }

        /// <summary>
        /// Asks for confirmation, saying whether layout is included based on
        /// Layout_NoSaveMode_Check, then runs the SAVE pass over the stored presets. An
        /// indeterminate check leaves the suffix null, which concatenates as nothing.
        /// </summary>
        private void ManyLPpreset_Save_Click(object sender, RoutedEventArgs e)
        {

            string Layout_message = null;

            bool? x1 = Layout_NoSaveMode_Check.IsChecked;
            if (x1 == true)
            {
                Layout_message = " ※レイアウト情報は保存しません";
            }
            else if (x1 == false)
            {
                Layout_message = " ※レイアウト情報を含めて保存します";
            }
            MessageBoxResult result = MessageBox.Show("現在読み込まれてるローカルプリセットを全て保存しますか？" + Layout_message, "確認画面", MessageBoxButton.YesNo);
            if (result == MessageBoxResult.Yes)
            {
                string SaveMode = "SAVE";
                string LPname = null;
                // The second argument is only read in DELETE mode, so null is passed.
                Macro_LPpreset_NotLayoutSetting_func(ref SaveMode, ref LPname);
            }
            else if (result == MessageBoxResult.No)
            {
                MessageBox.Show("キャンセルしました");
            }
        }

        /// <summary>
        /// Walks ReturnOrigin_LayoutStorage_Txt as repeating groups of four whitespace-separated
        /// tokens: preset name, layout mode, flip prefix and scale. For each group it finds the
        /// preset's DeepFolder header box. Depending on the mode it then restores the stored layout
        /// (SHOW), saves the preset (SAVE) or removes the group from the stored text (DELETE). SHOW
        /// and SAVE change shared controls as they go.
        /// </summary>
        public void Macro_LPpreset_NotLayoutSetting_func(ref string SAVEorSHOWorDELETE, ref string DelObject)
        {

            //ローカルプリセットの読込順を取得する
            string ALLSettings = ReturnOrigin_LayoutStorage_Txt.Text;
            // reg8 matches the run of non-space characters at the start of the text, which may be
            // empty. Each field is read with it and then cut off together with the whitespace that
            // follows it.
            Regex reg8 = new Regex(@"(^\S*)", RegexOptions.IgnoreCase);

            // Each pass cuts up to four tokens and the whitespace after them, so the text shrinks
            // until it is empty and the loop ends. For example, " A 標準レイアウト 通常 1.5倍 B サムネのみ表示 反転
            // 2倍" yields (A, 標準レイアウト, 通常, 1.5倍) and then (B, サムネのみ表示, 反転, 2倍).
            while (ALLSettings != "")
            {
                //最初のフォーマットの除去。
                ALLSettings = Regex.Replace(ALLSettings, @"(^\s*)", @"");//先頭の空白削除
                Match m8x;
                m8x = reg8.Match(ALLSettings);
                string LoadLPname = m8x.Value;
                ALLSettings = Regex.Replace(ALLSettings, @"(^\S*)", @"");
                ALLSettings = Regex.Replace(ALLSettings, @"(^\s*)", @"");//先頭の空白削除
                Match m8y;
                m8y = reg8.Match(ALLSettings);
                string layoutMode = m8y.Value;
                ALLSettings = Regex.Replace(ALLSettings, @"(^\S*)", @"");
                ALLSettings = Regex.Replace(ALLSettings, @"(^\s*)", @"");//先頭の空白削除
                Match m8x3;
                m8x3 = reg8.Match(ALLSettings);
                string flipPrefix = m8x3.Value;
                ALLSettings = Regex.Replace(ALLSettings, @"(^\S*)", @"");
                ALLSettings = Regex.Replace(ALLSettings, @"(^\s*)", @"");//先頭の空白削除
                Match m8x4;
                m8x4 = reg8.Match(ALLSettings);
                string scaleText = m8x4.Value;
                ALLSettings = Regex.Replace(ALLSettings, @"(^\S*)", @"");
                ALLSettings = Regex.Replace(ALLSettings, @"(^\s*)", @"");//先頭の空白削除

                string xt1 = LoadLPname + "____l_GroupGrid_l____";
                // These lookups run for every group whatever the mode, so each listed preset must
                // have its panels registered. The header box is reached through the TittleSubSub
                // StackPanel.
                WrapPanel targetWrapPanel = (WrapPanel)PictureWrap.FindName(xt1);
                String xt5 = LoadLPname + "____l_TittleSubSub_l____";
                StackPanel targetTextWrap = (StackPanel)targetWrapPanel.FindName(xt5);
                String xt6 = LoadLPname + "____l_DeepFolder_l____";
                TextBox targetTextW = (TextBox)targetTextWrap.FindName(xt6);

                if (SAVEorSHOWorDELETE == "SHOW")
                {
                    // Only the group whose name equals the one selected in
                    // Edit_ManyLPpreset_Select is restored, and only when
                    // Layout_FirstSetteing_Check is checked.
                    if ("" + LoadLPname == Edit_ManyLPpreset_Select.Text)
                    {
                        bool? xt7 = Layout_FirstSetteing_Check.IsChecked;
                        if (xt7 == true)
                        {
                            // The stored prefix lost its trailing space when it was tokenized, so
                            // the space is added back to give text such as "反転 2倍".
                            // LocalPreset_LayoutEdit_func acts on LoadPresetList.Text, so the
                            // caller must have pointed that at the same preset, as
                            // OneLPpreset_Jump_Btn_Click does.
                            LayoutScaleEdit_txt.Text = "" + flipPrefix + " " + scaleText;
                            String ButtonType = "Now";
                            LocalPreset_LayoutEdit_func(ref ButtonType);

                            Thumb_OnlyOrAll_ChangeLayout.Content = "" + layoutMode;

                            LPitem_All_ImageOnlyLayout();
                        }
                    }
                }
                else if (SAVEorSHOWorDELETE == "SAVE")
                {
                    // With layout saving on, each preset is made current through
                    // LoadPresetList.Text and saved as it is.
                    bool? xt7 = Layout_NoSaveMode_Check.IsChecked;
                    if (xt7 == false)
                    {
                        LoadPresetList.Text = "" + LoadLPname;
                        SaveLocalPreset();
                    }
                    else if (xt7 == true)
                    {
                        // With layout saving off, the layout-mode button is set to the other mode
                        // from the stored one. The header is then rewritten with the stored flip
                        // prefix and scale, so what gets saved is the stored scale, not the
                        // current edit.
                        LoadPresetList.Text = "" + LoadLPname;
                        if ("" + layoutMode == "サムネのみ表示")
                        {
                            Thumb_OnlyOrAll_ChangeLayout.Content = "標準レイアウト";
                        }
                        else if ("" + layoutMode == "標準レイアウト")
                        {
                            Thumb_OnlyOrAll_ChangeLayout.Content = "サムネのみ表示";
                        }

                        // The check-state token and the search combo token are kept, and five
                        // tokens are cut in total, which drops the old prefix, the old scale and
                        // one more token if there is one. Whatever remains is appended right after
                        // the stored scale. For example, "TrueFalse  X  通常 1.5倍" with a stored 反転
                        // 2倍 becomes "TrueFalse  X  反転 2倍".
                        string ALLSettings2 = targetTextW.Text;
                        Match checkStatesToken = reg8.Match(ALLSettings2);
                        ALLSettings2 = Regex.Replace(ALLSettings2, @"(^\S*)", @"");
                        ALLSettings2 = Regex.Replace(ALLSettings2, @"(^\s*)", @"");//先頭の空白削除
                        Match searchComboToken = reg8.Match(ALLSettings2);
                        ALLSettings2 = Regex.Replace(ALLSettings2, @"(^\S*)", @"");
                        ALLSettings2 = Regex.Replace(ALLSettings2, @"(^\s*)", @"");//先頭の空白削除
                        ALLSettings2 = Regex.Replace(ALLSettings2, @"(^\S*)", @"");
                        ALLSettings2 = Regex.Replace(ALLSettings2, @"(^\s*)", @"");//先頭の空白削除
                        ALLSettings2 = Regex.Replace(ALLSettings2, @"(^\S*)", @"");
                        ALLSettings2 = Regex.Replace(ALLSettings2, @"(^\s*)", @"");//先頭の空白削除
                        ALLSettings2 = Regex.Replace(ALLSettings2, @"(^\S*)", @"");
                        ALLSettings2 = Regex.Replace(ALLSettings2, @"(^\s*)", @"");//先頭の空白削除

                        targetTextW.Text = checkStatesToken + "  " + searchComboToken + "  " + flipPrefix + " " + scaleText + ALLSettings2;

                        SaveLocalPreset();
                    }
                }
                else if (SAVEorSHOWorDELETE == "DELETE")
                {
                    // The group is rebuilt with a single space before each token and removed as a
                    // literal through Regex.Escape. If the stored text spaced that group
                    // differently, nothing matches and the text stays as it was. The result is
                    // written back to ReturnOrigin_LayoutStorage_Txt, while the loop keeps working
                    // on its own copy.
                    if (DelObject == "" + LoadLPname)
                    {
                        string Targetitem = " " + LoadLPname + " " + layoutMode + " " + flipPrefix + " " + scaleText;
                        string Result = Regex.Replace(ReturnOrigin_LayoutStorage_Txt.Text, Regex.Escape(Targetitem), "");
                        ReturnOrigin_LayoutStorage_Txt.Text = Result;
                    }

                }

            }
        }

        /// <summary>
        /// Switches from the all-presets view to editing one preset. This works only from the
        /// local-preset screen and with at least one entry in PicThumb_NotOrEnos_ListBox; otherwise
        /// a message is pushed to the top of PlayLogIndex_List.
        /// </summary>
        private void OneLPpreset_Jump_Btn_Click(object sender, RoutedEventArgs e)
        {
            int x1 = PicThumb_NotOrEnos_ListBox.Items.Count;
            string LPcontent = "" + PlayListGroup_Btn.Content;
            if (LPcontent == "グローバルプリセット")
            {
                PlayLogIndex_List.Items.Insert(0, "GP画面から個別編集モードへの切り替えはできません、LP画面から実行してください");
            }
            else if (LPcontent == "ローカルプリセット")
            {
                if (1 <= x1)
                {

                    // LoadPresetList.Text has to be set before the loop below, which collapses
                    // every group panel whose name differs from it.
                    LoadPresetList.Text = Edit_ManyLPpreset_Select.Text;//ビジュアルその１

                    MultiShowMode.IsChecked = false;
                    string invx1 = "PictureMode";
                    ScreenModeChange_func(ref invx1);
                    PlayListGroup_Btn.Uid = "Off";

                    String[] TemporaryVariableArray = PicThumb_NotOrEnos_ListBox.Items.Cast<String>().ToArray(); //リストから配列に変更
                    foreach (String ITVITEMx1 in TemporaryVariableArray)
                    {
                        string t1 = ITVITEMx1 + "____l_GroupGrid_l____";
                        WrapPanel w1t = (WrapPanel)PictureWrap.FindName(t1);
                        if (LoadPresetList.Text != ITVITEMx1)
                        {
                            w1t.Visibility = Visibility.Collapsed;
                        }

                    }

                    PictureDock.ScrollToVerticalOffset(0);

                    // SHOW restores the stored layout for the preset now selected. That preset
                    // matches LoadPresetList.Text because of the assignment above.
                    string Read = "SHOW";
                    String DelObject = null;
                    Macro_LPpreset_NotLayoutSetting_func(ref Read, ref DelObject);

                    OptimizationLocalPreset_Light();

                    // The two jump buttons are swapped so that only the reverse switch is offered.
                    OneLPpreset_Jump_Btn.Visibility = Visibility.Hidden;
                    ManyLPpreset_Jump_Btn.Visibility = Visibility.Visible;
                    return;
                }
                else
                {
                    PlayLogIndex_List.Items.Insert(0, "「個別編集モード」の起動条件がそろっていません、１つ以上のLCを読み込んでください");
                }
            }
        }

        /// <summary>
        /// Returns to showing every preset. This needs two or more entries, unless the button
        /// caption is "個別編集レイアウト", which bypasses the count. The current preset is copied into
        /// Edit_ManyLPpreset_Select and every group panel is made visible again.
        /// </summary>
        private void ManyLPpreset_Jump_Btn_Click(object sender, RoutedEventArgs e)
        {
            int x1 = PicThumb_NotOrEnos_ListBox.Items.Count;
            string LPcontent = "" + ManyLPpreset_Jump_Btn.Content;
            if (2 <= x1 || LPcontent == "個別編集レイアウト")
            {

                Edit_ManyLPpreset_Select.Text = LoadPresetList.Text;//ビジュアルその２

                MultiShowMode.IsChecked = true;
                string invx1 = "MultiplePicture";
                ScreenModeChange_func(ref invx1);
                PlayListGroup_Btn.Uid = "Off";

                String[] TemporaryVariableArray = PicThumb_NotOrEnos_ListBox.Items.Cast<String>().ToArray(); //リストから配列に変更
                foreach (String ITVITEMx1 in TemporaryVariableArray)
                {
                    string t1 = ITVITEMx1 + "____l_GroupGrid_l____";
                    WrapPanel w1t = (WrapPanel)PictureWrap.FindName(t1);
                    w1t.Visibility = Visibility.Visible;
                }
                OneLPpreset_Jump_Btn.Visibility = Visibility.Visible;
                ManyLPpreset_Jump_Btn.Visibility = Visibility.Hidden;
                return;
            }
            else
            {
                PlayLogIndex_List.Items.Insert(0, "「同時起動モード」の起動条件がそろっていません、２つ以上のLCを読み込んでください");
            }
        }

        /// <summary>
        /// With LPpreset_ALLact_Check cleared, only the preset chosen in Edit_ManyLPpreset_Select
        /// switches to thumbnail-only. When it is checked, every entry of that combo switches, each
        /// made current in turn through LoadPresetList.Text. An indeterminate state does nothing.
        /// </summary>
        private void ManyPreset_PictureOnlyMode_Btn_Click(object sender, RoutedEventArgs e)
        {
            bool? x1 = LPpreset_ALLact_Check.IsChecked;
            if (x1 == false)
            {
                LoadPresetList.Text = Edit_ManyLPpreset_Select.Text;//ビジュアルその３サムネのみ表示
                Thumb_OnlyOrAll_ChangeLayout.Content = "サムネのみ表示";
                LPitem_All_ImageOnlyLayout();
            }
            else if (x1 == true)
            {
                // The items are copied to an array first; any item that is not a string makes the
                // Cast throw InvalidCastException.
                String[] TemporaryVariableArray = Edit_ManyLPpreset_Select.Items.Cast<String>().ToArray(); //リストから配列に変更
                foreach (String ITVITEMx1 in TemporaryVariableArray)
                {
                    LoadPresetList.Text = "" + ITVITEMx1;
                    Thumb_OnlyOrAll_ChangeLayout.Content = "サムネのみ表示";
                    LPitem_All_ImageOnlyLayout();
                }
            }
        }

        /// <summary>
        /// Works like the thumbnail-only handler but sets "標準レイアウト". After the all-presets loop,
        /// LoadPresetList.Text is left on the last entry.
        /// </summary>
        private void ManyPreset_NormalMode_Btn_Click(object sender, RoutedEventArgs e)
        {
            bool? x1 = LPpreset_ALLact_Check.IsChecked;
            if (x1 == false)
            {
                LoadPresetList.Text = Edit_ManyLPpreset_Select.Text;//ビジュアルその４標準表示
                Thumb_OnlyOrAll_ChangeLayout.Content = "標準レイアウト";
                LPitem_All_ImageOnlyLayout();
            }
            else if (x1 == true)
            {
                String[] TemporaryVariableArray = Edit_ManyLPpreset_Select.Items.Cast<String>().ToArray(); //リストから配列に変更
                foreach (String ITVITEMx1 in TemporaryVariableArray)
                {
                    LoadPresetList.Text = "" + ITVITEMx1;
                    Thumb_OnlyOrAll_ChangeLayout.Content = "標準レイアウト";
                    LPitem_All_ImageOnlyLayout();
                }
            }
        }

        /// <summary>
        /// Re-reads the flip state of the preset named in LoadPresetList.Text from its header text
        /// and applies the shared slider value to it as the scale.
        /// </summary>
        public void LPitem_AllScale_slider_func(ref string LPname)
        {
            //切り替えたプリセットの設定を共用の編集欄に読み込む
            OptimizationLocalPreset_Light();
            string xt1 = LoadPresetList.Text + "____l_GroupGrid_l____";
            WrapPanel w1 = (WrapPanel)PictureWrap.FindName(xt1);
            String x6 = LoadPresetList.Text + "____l_TittleSubSub_l____";
            StackPanel w6 = (StackPanel)w1.FindName(x6);
            String x7 = LoadPresetList.Text + "____l_DeepFolder_l____";
            TextBox txt6 = (TextBox)w6.FindName(x7);

            String xtr = "通常 ";
            // Either word anywhere in the header counts, and 通常 is tested first, so a header
            // holding both stays in the normal form. A header with neither word also gets the
            // normal form.
            if (Regex.IsMatch(txt6.Text, "通常"))
            {
                xtr = "通常 ";
            }
            else if (Regex.IsMatch(txt6.Text, "反転"))
            {
                xtr = "反転 ";
            }

            // A slider value of 1.25 with a flipped header gives "反転 1.25倍", which the "Now" call
            // applies without swapping the prefix.
            double kk = LPitem_AllScale_slider.Value;
            string xt = xtr + kk + "倍";

            LayoutScaleEdit_txt.Text = xt;

            String ButtonType = "Now";
            LocalPreset_LayoutEdit_func(ref ButtonType);
        }

        /// <summary>
        /// Applies the slider when the mouse is released, either to the preset chosen in
        /// Edit_ManyLPpreset_Select or, with LPpreset_ALLact_Check set, to every entry of that
        /// combo in turn.
        /// </summary>
        private void LPitem_AllScale_slider_LostMouseCapture(object sender, MouseEventArgs e)
        {
            bool? x1 = LPpreset_ALLact_Check.IsChecked;
            string LPname = null;
            if (x1 == false)
            {
                LoadPresetList.Text = LPname = Edit_ManyLPpreset_Select.Text;//ビジュアルその３起動中のみ変更

                LPitem_AllScale_slider_func(ref LPname);
            }
            else if (x1 == true)
            {
                String[] TemporaryVariableArray = Edit_ManyLPpreset_Select.Items.Cast<String>().ToArray(); //リストから配列に変更
                foreach (String ITVITEMx1 in TemporaryVariableArray)
                {
                    LoadPresetList.Text = LPname = ITVITEMx1;
                    LPitem_AllScale_slider_func(ref LPname);
                }
            }
        }

        private void LPpicture_Scale_Slider_LostMouseCapture(object sender, MouseEventArgs e)
        {
            NOT_SAVE_PRESET();
            // The current flip prefix is kept and only the scale is replaced. Text without a
            // recognized prefix gets the normal prefix.
            String xtr = LayoutScaleEdit_txt.Text;

            if (xtr.StartsWith("通常 "))
            {
                xtr = "通常 ";
            }
            else if (xtr.StartsWith("反転 "))
            {
                xtr = "反転 ";
            }
            else
            {
                xtr = "通常 ";
            }
            // "反転 2倍" with the slider at 0.75 becomes "反転 0.75倍", which the "Now" path then
            // applies to the preset in LoadPresetList.Text.
            double kk = LPpicture_Scale_Slider.Value;
            string xt = xtr + kk + "倍";

            LayoutScaleEdit_txt.Text = xt;

            String ButtonType = "Now";
            LocalPreset_LayoutEdit_func(ref ButtonType);
        }

    }
}
