/*
 * Deletes, swaps and regroups the tiles of a preset, and handles plain and Ctrl left clicks on a
 * tile's image. Each tile is a set of WPF controls found by FindName, under names built as preset
 * name + a marker such as "____l_Pass_l____" + the tile's 1-based number, so every method rebuilds
 * these names from LoadPresetList.Text or from the clicked image name Bn. FileSortAndDel reads
 * five values per tile into a flat list, reorders or trims that list, then writes it back into the
 * controls in tile order, and that write-back is what moves data between tiles.
 * NomalLeftClickCode_Func uses a two-click protocol that keeps its state between clicks in
 * InText__p, OutText__p and CopyNameMode__p, and it calls FileSortAndDel with "Sort" on the second
 * click. CtrlLeftClickCode_Func toggles a tile in the EditLocalFile_List selection and switches
 * the screen between the normal and selection layouts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace Pix_Lunch
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// DelOrSort picks the mode. "Del" drops the tile whose name is in InText__p, "Sort" swaps
        /// the tiles named in InText__p and OutText__p, and "AllGroupSort" reorders all tiles by
        /// group number. Any other value rebuilds the list unchanged and only renumbers the
        /// checkbox contents. Every mode works on the preset currently in LoadPresetList.Text, so
        /// tile names in InText__p and OutText__p must belong to that preset, or int.Parse throws.
        /// </summary>
        public void FileSortAndDel(ref string DelOrSort)
        {
            //プリセット名
            var PresetNameS = LoadPresetList.Text;
            //入力テキストを取得
            var SortName = InText__p.Text;
            //アウトプット文字列変換用
            int SortO = 0;
            //削除時アウトプット文字値を変換
            if (DelOrSort == "Del")
            {
                // Removing the preset prefix and image marker leaves only the tile number. For
                // example, "P1____l_Image_l____3" with preset "P1" gives "3". int.Parse throws
                // FormatException if anything other than digits remains.
                SortName = Regex.Replace(SortName, PresetNameS + "____l_Image_l____", "");
                SortO = int.Parse(SortName);
            }
            //ピクチャーラップのグリッドラップ情報を取得
            var GroupGridName = LoadPresetList.Text + "____l_GroupGrid_l____";
            // The group grid of the current preset holds every tile control, so all later lookups
            // search inside it.
            var wrapGgrid_data = (WrapPanel)PictureWrap.FindName(GroupGridName);
            //グループ名取得タイトルスタック情報を取得
            var TitleStackName = LoadPresetList.Text + "____l_TittleStack_l____";
            var stackTitle_data = (StackPanel)wrapGgrid_data.FindName(TitleStackName);
            //合計テキストボックスから情報を取得
            var GAtotal_data = LoadPresetList.Text + "____l_TPtext_l____";
            var GAtotal = (TextBox)stackTitle_data.FindName(GAtotal_data);
            // The TPtext box holds the number of tiles. It sets both the list size and the loop
            // bound, and it must contain an integer.
            int CountTotal = int.Parse(GAtotal.Text);
            // CounttotalPlus is the exclusive upper bound for the 1-based tile loops. With 4 tiles
            // the loops run 1, 2, 3, 4 and stop when the counter reaches 5.
            int CounttotalPlus = CountTotal + 1;
            //判定文字列init
            string SelectWord_Judgment = "oPass";
            //カウント用valuint
            int SelectCounterI0 = 1;
            //アウトプット用カウントナンバーinit
            int Outputcode_Number = 0;
            //グループコンボボックスの最大数取得用init
            int maxG__n0 = 0;
            //グループコンボボックスからデータ取得
            var Gcbox_Text_finder = LoadPresetList.Text + "____l_Gcombo_l____";
            // Tile 1 is looked up here so that its combo box can give the group count in
            // AllGroupSort mode. Tile 1 must exist and its combo text must parse as an integer, or
            // these lines throw.
            var GcboxText_F = (ComboBox)wrapGgrid_data.FindName(Gcbox_Text_finder + SelectCounterI0);
            int GcboxText_F_parseInt = int.Parse(GcboxText_F.Text);
            //テキストボックスからデータ取得
            var PassFullPath = LoadPresetList.Text + "____l_Pass_l____";
            var PassFullPath_F = (TextBox)wrapGgrid_data.FindName(PassFullPath + SelectCounterI0);
            //テキストボックスからデータ取得
            var Tbox_T2 = LoadPresetList.Text + "____l_Text_l____";
            var Tbox_F2 = (TextBox)wrapGgrid_data.FindName(Tbox_T2 + SelectCounterI0);
            //チェックボックスからデータ取得
            var Cbox_T2 = LoadPresetList.Text + "____l_Check_l____";
            var Cbox_F2 = (CheckBox)wrapGgrid_data.FindName(Cbox_T2 + SelectCounterI0);
            var Cbox_F1_Tx2 = (CheckBox)wrapGgrid_data.FindName(Cbox_T2 + SelectCounterI0);
            //チェックボックスの判定用変数
            bool? CboxChangeJudTru = true;
            string CboxChangeJudStrFal = null;
            //チェックボックステキストボックスIsCheckの更新、DBレコード状態アウトプット用に初期化
            object CboxCTstr = Cbox_F1_Tx2.Content;
            //アウトプット用リスト
            string[] ArrayDataU = new string[CountTotal * 5];
            List<string> ListDataU = new List<string>(ArrayDataU);
            //全てグループの場合のアウトプット調整
            if (DelOrSort != "AllGroupSort")
            {
                // Each of the five ifs switches SelectWord_Judgment to the next state, so all five
                // run in one pass. One iteration therefore copies a whole tile, and
                // Outputcode_Number advances by five.
                while (CounttotalPlus != SelectCounterI0)
                {
                    //奇数偶数でIDや画像パスを诶定して、追記
                    if (SelectWord_Judgment == "oPass")
                    {
                        PassFullPath_F = (TextBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Pass_l____" + SelectCounterI0);
                        ListDataU[Outputcode_Number] = PassFullPath_F.Text;
                        SelectWord_Judgment = "oIndex";
                        Outputcode_Number++;
                    }
                    if (SelectWord_Judgment == "oIndex")
                    {
                        Tbox_F2 = (TextBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Text_l____" + SelectCounterI0);
                        ListDataU[Outputcode_Number] = Tbox_F2.Text;
                        SelectWord_Judgment = "oCombo";
                        Outputcode_Number++;
                    }
                    //グループ判別数
                    if (SelectWord_Judgment == "oCombo")
                    {
                        GcboxText_F = (ComboBox)wrapGgrid_data.FindName(Gcbox_Text_finder + SelectCounterI0);
                        ListDataU[Outputcode_Number] = GcboxText_F.Text;
                        SelectWord_Judgment = "oCheck";
                        Outputcode_Number++;
                    }
                    if (SelectWord_Judgment == "oCheck")
                    {
                        Cbox_F2 = (CheckBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Check_l____" + SelectCounterI0);
                        // IsChecked is a bool?, so it is compared with true and false explicitly
                        // and stored as the text "True" or "False".
                        CboxChangeJudTru = Cbox_F2.IsChecked;
                        if (CboxChangeJudTru == true)
                        {
                            CboxChangeJudStrFal = "True";
                        }
                        else if (CboxChangeJudTru == false)
                        {
                            CboxChangeJudStrFal = "False";
                        }

                        ListDataU[Outputcode_Number] = CboxChangeJudStrFal;
                        SelectWord_Judgment = "oCheckText";
                        Outputcode_Number++;
                    }
                    if (SelectWord_Judgment == "oCheckText")
                    {
                        Cbox_F1_Tx2 = (CheckBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Check_l____" + SelectCounterI0);
                        CboxCTstr = Cbox_F1_Tx2.Content;
                        // Concatenating with "" turns the object Content into a string, and gives
                        // "" when Content is null.
                        ListDataU[Outputcode_Number] = CboxCTstr + "";
                        SelectWord_Judgment = "oPass";
                        Outputcode_Number++;
                    }
                    SelectCounterI0++;
                }
            }
            else if (DelOrSort == "AllGroupSort")
            {
                // In this mode the number of items in tile 1's group combo box is taken as the
                // number of groups.
                maxG__n0 = GcboxText_F.Items.Count;
                int forcounter = 1;
                // The outer loop walks group numbers 1 to maxG__n0, and the inner loop scans every
                // tile on each pass, appending the tiles of that group. Tiles come out ordered by
                // group and keep their old order inside a group. For example, groups 2, 1, 2 on
                // tiles 1 to 3 give the order tile 2, tile 1, tile 3.
                while (maxG__n0 + 1 != forcounter)
                {
                    while (CounttotalPlus != SelectCounterI0)
                    {
                        GcboxText_F = (ComboBox)wrapGgrid_data.FindName(Gcbox_Text_finder + SelectCounterI0);
                        // Every tile's group combo text must parse as an integer here.
                        int GcboxstrSOrder = int.Parse(GcboxText_F.Text);
                        // A matching tile is copied with the same five-state pass as above,
                        // filling the list from the front in group order.
                        if (GcboxstrSOrder == forcounter)
                        {
                            //奇数偶数でIDや画像パスを诶定して、追記
                            if (SelectWord_Judgment == "oPass")
                            {
                                PassFullPath_F = (TextBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Pass_l____" + SelectCounterI0);
                                ListDataU[Outputcode_Number] = PassFullPath_F.Text;
                                SelectWord_Judgment = "oIndex";
                                Outputcode_Number++;
                            }
                            if (SelectWord_Judgment == "oIndex")
                            {
                                Tbox_F2 = (TextBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Text_l____" + SelectCounterI0);
                                ListDataU[Outputcode_Number] = Tbox_F2.Text;
                                SelectWord_Judgment = "oCombo";
                                Outputcode_Number++;
                            }
                            //グループ判別数
                            if (SelectWord_Judgment == "oCombo")
                            {
                                GcboxText_F = (ComboBox)wrapGgrid_data.FindName(Gcbox_Text_finder + SelectCounterI0);
                                ListDataU[Outputcode_Number] = GcboxText_F.Text;
                                SelectWord_Judgment = "oCheck";
                                Outputcode_Number++;
                            }
                            if (SelectWord_Judgment == "oCheck")
                            {
                                Cbox_F2 = (CheckBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Check_l____" + SelectCounterI0);
                                CboxChangeJudTru = Cbox_F2.IsChecked;
                                if (CboxChangeJudTru == true)
                                {
                                    CboxChangeJudStrFal = "True";
                                }
                                else if (CboxChangeJudTru == false)
                                {
                                    CboxChangeJudStrFal = "False";
                                }

                                ListDataU[Outputcode_Number] = CboxChangeJudStrFal;
                                SelectWord_Judgment = "oCheckText";
                                Outputcode_Number++;
                            }
                            if (SelectWord_Judgment == "oCheckText")
                            {
                                Cbox_F1_Tx2 = (CheckBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Check_l____" + SelectCounterI0);
                                CboxCTstr = Cbox_F1_Tx2.Content;
                                ListDataU[Outputcode_Number] = CboxCTstr + "";
                                SelectWord_Judgment = "oPass";
                                Outputcode_Number++;
                            }
                            SelectCounterI0++;
                        }
                        else
                        {
                            SelectCounterI0++;
                        }
                    }
                    // The tile counter moves on whether or not a tile matched, and it is reset to
                    // 1 before the next group is scanned.
                    forcounter++;
                    SelectCounterI0 = 1;
                }
            }
            // Deleting slots from the highest index down keeps the lower indices valid. For tile 2
            // this removes slots 9, 8, 7, 6 and 5. Every later tile's block shifts up by five, so
            // the write-back below moves each later tile down one number.
            if (DelOrSort == "Del")
            {
                //該当のインデックスを消去ついでに消去して数をずらす
                ListDataU.RemoveAt(SortO * 5 - 1);
                ListDataU.RemoveAt(SortO * 5 - 2);
                ListDataU.RemoveAt(SortO * 5 - 3);
                ListDataU.RemoveAt(SortO * 5 - 4);
                ListDataU.RemoveAt(SortO * 5 - 5);
            }
            else if (DelOrSort == "Sort")
            {
                //PassFullPath
                string SortNameRem = Regex.Replace(InText__p.Text, LoadPresetList.Text + "____l_Image_l____", "");
                // Both tile numbers are recovered the same way as for Del. For example,
                // "P1____l_Image_l____2" and "P1____l_Image_l____4" give 2 and 4.
                string OutPNameRem = Regex.Replace(OutText__p.Text, LoadPresetList.Text + "____l_Image_l____", "");
                int SortName_parseInt = int.Parse(SortNameRem);
                int OutPName_parseInt = int.Parse(OutPNameRem);
                //位置を指定してインサート
                int SortNameSwap = SortName_parseInt * 5 - 5;
                // Field k (0 to 4) of tile n lives at slot n*5-5+k. For tiles 2 and 4 the paths
                // are at slots 5 and 15, and the pairs below use offsets -4 to -1 for the other
                // four fields.
                int OutPNameSwap = OutPName_parseInt * 5 - 5;
                //画像パス++++++++++看板ID
                TextBox origin2 = (TextBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Pass_l____" + SortName_parseInt);
                TextBox changes2 = (TextBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Pass_l____" + OutPName_parseInt);
                // RemoveAt followed by Insert at the same index replaces one slot without changing
                // the list length, so all other slots keep their positions. The new values are
                // read from the two tiles' controls, which in this mode also filled the list in
                // tile order.
                ListDataU.RemoveAt(SortNameSwap);
                ListDataU.Insert(SortNameSwap, changes2.Text);

                ListDataU.RemoveAt(OutPNameSwap);
                ListDataU.Insert(OutPNameSwap, origin2.Text);

                //テキストボックス番号
                SortNameSwap = SortName_parseInt * 5 - 4;
                OutPNameSwap = OutPName_parseInt * 5 - 4;
                TextBox origin3 = (TextBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Text_l____" + SortName_parseInt);
                TextBox changes3 = (TextBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Text_l____" + OutPName_parseInt);
                ListDataU.RemoveAt(SortNameSwap);
                ListDataU.Insert(SortNameSwap, changes3.Text);
                ListDataU.RemoveAt(OutPNameSwap);
                ListDataU.Insert(OutPNameSwap, origin3.Text);
                //グループ名
                SortNameSwap = SortName_parseInt * 5 - 3;
                OutPNameSwap = OutPName_parseInt * 5 - 3;
                //コンボボックス
                ComboBox origin4 = (ComboBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Gcombo_l____" + SortName_parseInt);
                ComboBox changes4 = (ComboBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Gcombo_l____" + OutPName_parseInt);
                ListDataU.RemoveAt(SortNameSwap);
                ListDataU.Insert(SortNameSwap, changes4.Text);
                ListDataU.RemoveAt(OutPNameSwap);
                ListDataU.Insert(OutPNameSwap, origin4.Text);
                //IsCheck判定
                SortNameSwap = SortName_parseInt * 5 - 2;
                OutPNameSwap = OutPName_parseInt * 5 - 2;
                //チェックボックスからデータ取得
                CheckBox origin5 = (CheckBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Check_l____" + SortName_parseInt);
                CheckBox changes5 = (CheckBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Check_l____" + OutPName_parseInt);
                ListDataU.RemoveAt(SortNameSwap);
                string CboxChangeJudStrFal2 = null;
                // The check states are swapped as "True"/"False" text so the write-back loop can
                // compare them with each checkbox's current state.
                if (changes5.IsChecked == true)
                {
                    CboxChangeJudStrFal2 = "True";
                }
                else if (changes5.IsChecked == false)
                {
                    CboxChangeJudStrFal2 = "False";
                }
                ListDataU.Insert(SortNameSwap, CboxChangeJudStrFal2);
                ListDataU.RemoveAt(OutPNameSwap);
                string CboxChangeJudStrFal3 = null;
                if (origin5.IsChecked == true)
                {
                    CboxChangeJudStrFal3 = "True";
                }
                else if (origin5.IsChecked == false)
                {
                    CboxChangeJudStrFal3 = "False";
                }
                ListDataU.Insert(OutPNameSwap, CboxChangeJudStrFal3);
                //チェックボックステキスト
                SortNameSwap = SortName_parseInt * 5 - 1;
                OutPNameSwap = OutPName_parseInt * 5 - 1;
                ListDataU.RemoveAt(SortNameSwap);
                // Content as string gives null when the Content is not a string.
                ListDataU.Insert(SortNameSwap, changes5.Content as string);
                ListDataU.RemoveAt(OutPNameSwap);
                ListDataU.Insert(OutPNameSwap, origin5.Content as string);
            }
            //基本のデータ収集
            SelectCounterI0 = 1;
            // The write-back reuses the five-state cycle, but uses else-if, so each list entry
            // fills exactly one field. SelectCounterI0 advances after the fifth field, so entry i
            // goes to tile i/5+1. After Del the list is five shorter, so only tiles 1 to
            // CountTotal-1 are written.
            SelectWord_Judgment = "oPass";
            foreach (var Element_LoopWords in ListDataU)
            {
                //奇数偶数でIDや画像パスを诶定して、追記
                if (SelectWord_Judgment == "oPass")
                {
                    PassFullPath_F = (TextBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Pass_l____" + SelectCounterI0);
                    // Only a tile whose path actually changes gets its metadata, thumbnails and
                    // grid colour refreshed. Tiles whose path is unchanged are left as they are.
                    if (PassFullPath_F.Text != Element_LoopWords)
                    {
                        PassFullPath_F.Text = Element_LoopWords;
                        //プレイログの更新
                        //プレイログコントローラー
                        MetaChange DbCall = new MetaChange();
                        //メタデータ変更(ファイル名から取得したメタデータがなければ、新規でInsertをかける
                        string PlayLogName_F = MetaChange.setMeta(Element_LoopWords, LoadPresetList.Text);
                        //サムネイル作成＆アタッチ（ファイル名から検索して指定番号カウントアップ（１なら10件作る，１が0ならいらない）
                        string ThmNail1_f = PresetNameS + "____l_Image_l____" + SelectCounterI0;
                        string ThmNail2_f = "All";
                        // The value returned by setMeta for the new path and preset is passed on
                        // as the play log name. The thumbnail target is the image control with
                        // this tile's number.
                        AttcthThumnail(ref PlayLogName_F, ref ThmNail1_f, ref ThmNail2_f);
                        //個別グリッドの内容更新
                        string GridColor_f = LoadPresetList.Text + "____l_Grid_l____" + SelectCounterI0;
                        string GridColor_S = PassFullPath_F.Text;
                        // The tile's grid is recoloured from the path that was just written.
                        SetGridColort_func(ref GridColor_f, ref GridColor_S);
                    }
                    SelectWord_Judgment = "oIndex";
                }
                else if (SelectWord_Judgment == "oIndex")
                {
                    Tbox_F2 = (TextBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Text_l____" + SelectCounterI0);
                    // The index text and the group number are written only when they differ from
                    // the list entry.
                    if (Tbox_F2.Text != Element_LoopWords)
                    {
                        Tbox_F2.Text = Element_LoopWords;
                    }
                    SelectWord_Judgment = "oComboG";
                }
                else if (SelectWord_Judgment == "oComboG")
                {
                    ComboBox GcboxText_Fw = (ComboBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Gcombo_l____" + SelectCounterI0);
                    if (GcboxText_Fw.Text != Element_LoopWords)
                    {
                        GcboxText_Fw.Text = Element_LoopWords;
                    }
                    SelectWord_Judgment = "oCheck";
                }
                else if (SelectWord_Judgment == "oCheck")
                {
                    Cbox_F2 = (CheckBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Check_l____" + SelectCounterI0);
                    CboxChangeJudTru = Cbox_F2.IsChecked;
                    if (CboxChangeJudTru == true)
                    {
                        CboxChangeJudStrFal = "True";
                    }
                    else if (CboxChangeJudTru == false)
                    {
                        CboxChangeJudStrFal = "False";
                    }
                    // The stored state is always "True" or "False", so flipping the checkbox when
                    // the text differs leaves it matching the stored state.
                    if (CboxChangeJudStrFal != Element_LoopWords)
                    {
                        if (CboxChangeJudStrFal == "False")
                        {
                            Cbox_F2.IsChecked = true;
                        }
                        else if (CboxChangeJudStrFal == "True")
                        {
                            Cbox_F2.IsChecked = false;
                        }
                    }
                    SelectWord_Judgment = "oCheckText";
                }
                else if (SelectWord_Judgment == "oCheckText")
                {
                    //看板ID割り当て２（ピクチャーボックスの隣の看板ID
                    Cbox_F1_Tx2 = (CheckBox)wrapGgrid_data.FindName(LoadPresetList.Text + "____l_Check_l____" + SelectCounterI0);
                    //ソート時に看板IDをもう一度割り当て
                    // Removes any leading run of digits. Content with no leading digits is kept
                    // whole, with the new number placed in front of it.
                    string UnskipNumber = Regex.Replace(Element_LoopWords, @"(^\d*)", "");
                    int parseInt_EUnS = SelectCounterI0;
                    string ZeroCounter = null;
                    // The tile number is left-padded to three digits: 7 gives "007", 42 gives
                    // "042", and 100 or more is used as it is. An entry "005Name" written to tile
                    // 2 becomes "002Name".
                    if (1 <= parseInt_EUnS && parseInt_EUnS < 10)
                    {
                        ZeroCounter = "00" + parseInt_EUnS;
                    }
                    else if (10 <= parseInt_EUnS && parseInt_EUnS < 100)
                    {
                        ZeroCounter = "0" + parseInt_EUnS;
                    }
                    else if (100 <= parseInt_EUnS)
                    {
                        ZeroCounter = parseInt_EUnS + "";
                    }
                    Cbox_F1_Tx2.Content = ZeroCounter + UnskipNumber;
                    SelectWord_Judgment = "oPass";
                    // The tile number advances only after the fifth field.
                    SelectCounterI0++;
                }
            }
            if (DelOrSort == "Del")
            {
                //合計カウントテキストボックスから情報を取得
                string Item_Find_Action_text = "One";
                int CountTotal_D = CountTotal;
                // DeleteItems takes ref arguments, so the preset name, the count and the action
                // word are passed through local variables. The count passed is the tile count
                // before deletion.
                DeleteItems(ref PresetNameS, ref CountTotal_D, ref Item_Find_Action_text);
                int CountDel = CountTotal - 1;
                // Both the group's total box and TotalItemCount are set to the new count, one less
                // than before.
                GAtotal.Text = CountDel + "";
                TotalItemCount.Text = CountDel + "";
            }
            else if (DelOrSort == "Sort")
            {
            }
        }
        /// <summary>
        /// Bn is the name of the clicked tile's image control: preset + "____l_Image_l____" + tile
        /// number. Two checkboxes pick the mode. PictureSortMode_Check alone swaps two tiles,
        /// G_PictureSortMode alone swaps two group numbers, and neither opens the tile's path. With
        /// both checked, nothing happens.
        /// </summary>
        private void NomalLeftClickCode_Func(ref string Bn /*子要素のポインタ情報への参照すサムネイルURLのこと*/)
        {
            //左クリックモードでページ移動モードの時
            if (PictureSortMode_Check.IsChecked == true && G_PictureSortMode.IsChecked == false)
            {
                //クリックによる写真情報の変更時
                if (CopyNameMode__p.IsChecked == false)
                {
                    //コピー１回目
                    //カーソル変更（非表示にしてコピー２まで押させないようにポインタを変更しておく）
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.UpArrow;
                    //コピー１アウトプット
                    InText__p.Text = Bn;
                    //コピー１成功、２回目用にTrueを代入
                    CopyNameMode__p.IsChecked = true;
                }
                else if (CopyNameMode__p.IsChecked == true)
                {
                    //コピー２回目
                    //コピーモードチェックをもとにもどす
                    CopyNameMode__p.IsChecked = false;
                    //Mouseポインタを元に戻す
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                    // The second click completes the pair. FileSortAndDel reads both names from
                    // InText__p and OutText__p and swaps the two tiles' data, so both clicks must
                    // be on tiles of the preset in LoadPresetList.
                    OutText__p.Text = Bn;
                    string TagSor = "Sort";
                    FileSortAndDel(ref TagSor);
                }
            }//整列モード(PictureSortMode_Check.IsChecked == false && G_PictureSortMode.IsChecked == true)
            else if (PictureSortMode_Check.IsChecked == false && G_PictureSortMode.IsChecked == true)
            {
                // CopyNameMode__p remembers between clicks that a first tile was picked. In this
                // mode InText__p and OutText__p hold group numbers rather than tile names.
                if (CopyNameMode__p.IsChecked == false)
                {
                    //コピー１回目
                    //位置整列入れ替え方法次ぎ第
                    //①選択してないものを選択すると、アウトプット１文字列に箇所を代入する
                    //②既に選択しているもう一つの箇所をアウトプット２に代入する
                    //③加工前に加工後をターゲットとして指定して入れ替える（順番が崩れないように注意
                    //インサートを使ったときにインデックスが更新される
                    //今回の場合内部インデックスの入れ替えと，DBレコードの入れ替えが必要なので
                    //DelとInsertを併用しないといけない
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.UpArrow;
                    //グループコンボボックスのxname作成
                    string ComboNamegri = System.Text.RegularExpressions.Regex.Replace(Bn, "____l_Image_l____", "____l_Gcombo_l____");
                    // The group combo name is formed by swapping the image marker for the combo
                    // marker, keeping the preset and tile number.
                    ComboBox ComboBox1 = (ComboBox)PictureWrap.FindName(ComboNamegri);
                    InText__p.Text = ComboBox1.Text;
                    //コピー１成功、２回目用にTrueを代入
                    CopyNameMode__p.IsChecked = true;
                }
                else if (CopyNameMode__p.IsChecked == true)
                {
                    //コピー２回目
                    CopyNameMode__p.IsChecked = false;
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Arrow;
                    //サムネイルのボタン部分の最後の数字のみを削除
                    string BnbeforeNum = System.Text.RegularExpressions.Regex.Replace(Bn, @"(\d*$)", "");
                    //グループコンボボックスのxname作成
                    string ComboNamegri = System.Text.RegularExpressions.Regex.Replace(Bn, "____l_Image_l____", "____l_Gcombo_l____");
                    ComboBox ComboBox1 = (ComboBox)PictureWrap.FindName(ComboNamegri);
                    OutText__p.Text = ComboBox1.Text;
                    //グループGrid検索用作成
                    string GroupGridName = System.Text.RegularExpressions.Regex.Replace(BnbeforeNum, "____l_Image_l____", "____l_GroupGrid_l____");
                    // Stripping the tile number first leaves preset + marker, so the replacements
                    // give the names of the group grid and its total box. Here the grid is looked
                    // up in PresetGroup_Wrap.
                    WrapPanel GroupGrid = (WrapPanel)PresetGroup_Wrap.FindName(GroupGridName);
                    string TotalCountName = System.Text.RegularExpressions.Regex.Replace(BnbeforeNum, "____l_Image_l____", "____l_TPtext_l____");
                    TextBox TotalCountBox = (TextBox)GroupGrid.FindName(TotalCountName);
                    //左クリックしたらSortNameとOutNameを入れ替え
                    string OutNameCombo = System.Text.RegularExpressions.Regex.Replace(BnbeforeNum, "____l_Image_l____", "____l_Gcombo_l____");
                    // The loop walks tiles from the total down to 1 while G__n0 stays 0, and swaps
                    // the two group numbers across the whole preset. With groups 1 and 3 chosen,
                    // every tile in group 1 moves to 3 and every tile in group 3 moves to 1. The
                    // else-if keeps a tile from being swapped twice in one pass.
                    int TileNumber = int.Parse(TotalCountBox.Text);
                    int G__n0 = 0;
                    while (G__n0 < TileNumber)
                    {
                        ComboBox compareText = (ComboBox)GroupGrid.FindName(OutNameCombo + TileNumber);

                        if (compareText.Text == InText__p.Text)
                        {
                            //グループ番号の入れ替え
                            compareText.Text = OutText__p.Text;
                        }
                        else if (compareText.Text == OutText__p.Text)
                        {
                            //グループ番号の入れ替え
                            compareText.Text = InText__p.Text;
                        }
                        TileNumber--;
                    }
                }
            }
            else if (PictureSortMode_Check.IsChecked == false && G_PictureSortMode.IsChecked == false)
            {
                //通常クリック（ファイルURL参照クリック）
                try
                {
                    // The image name becomes the name of the tile's path text box. Any exception
                    // in this block, such as a missing control or a path Process.Start cannot
                    // open, ends in the message box.
                    Bn = System.Text.RegularExpressions.Regex.Replace(Bn, "____l_Image_l____", "____l_Pass_l____");
                    TextBox PassTextBox = (TextBox)PictureWrap.FindName(Bn);
                    string ClickedPath = PassTextBox.Text;
                    // A directory is not opened directly at first. Its top-level entries are
                    // sorted by name, and the first one with extension .asx, .jpg, .jpeg, .png,
                    // .bmp or .txt is opened instead. The folder itself is opened only when no
                    // entry qualifies, and a path that is not a directory goes straight to
                    // Process.Start.
                    bool IsDir = Directory.Exists(ClickedPath);
                    string Extension = "";
                    int OpenedCount = 0;
                    //ディレクトリ一覧取得
                    if (IsDir == true)
                    {
                        List<string> my_list = new List<string>();
                        // Subfolders are listed along with files, but only the top level is read.
                        var Files = Directory.EnumerateFileSystemEntries(ClickedPath, "*", SearchOption.TopDirectoryOnly);

                        foreach (var my_item in Files)
                        {
                            my_list.Add(my_item);
                        }
                        //ファイル名でソートして参照できる候補にする
                        my_list.Sort();
                        //ファイル名を順次参照
                        foreach (var ForSortItem in my_list)
                        {
                            // OpenedCount limits this to one entry being opened per click.
                            if (OpenedCount == 0)
                            {
                                // The extension is compared in lower case, so ".JPG" is opened too.
                                Extension = Path.GetExtension(ForSortItem).ToLower();
                                //肥大なるための種別選択
                                //asxファイルは無条件で開く（同じプレイリストへの参照用）
                                if (Extension == ".asx")
                                {
                                    Process.Start(ForSortItem);
                                    OpenedCount++;
                                }//画像あるいはtext
                                else if (Extension == ".jpg" || Extension == ".jpeg" || Extension == ".png" || Extension == ".bmp" || Extension == ".txt")
                                {
                                    Process.Start(ForSortItem);
                                    OpenedCount++;
                                }
                            }
                        }
                        //ファイルが見つからないときはフォルダを開く
                        if (OpenedCount == 0)
                        {
                            Process.Start(ClickedPath);
                        }
                    }
                    else
                    {
                        Process.Start(ClickedPath);
                    }
                }
                catch (System.Exception)
                {
                    MessageBox.Show("ファイルが存在しません、フォルダ階層やファイルの名前が変更された可能性があります");
                }
            }
        }

        /// <summary>
        /// Ctrl+click toggles the tile in the EditLocalFile_List selection, stored under the name
        /// of its path text box. Selecting paints the tile's grid red and refuses locked tiles. In
        /// MultiShowMode it only accepts tiles of the preset in Edit_ManyLPpreset_Select.
        /// Deselecting restores the grid colour through SetGridColort_func. Afterwards the layout
        /// follows the new selection count, and EditGroupCheckCombo is refilled for the current
        /// preset.
        /// </summary>
        private void CtrlLeftClickCode_Func(ref string Bn /*子要素のポインタ情報への参照すサムネイルURLのこと*/)
        {
            //親GRidを探す
            string GtagName2_r = System.Text.RegularExpressions.Regex.Replace(Bn, "____l_Image_l____", "____l_Grid_l____");
            WrapPanel TileGrid = (WrapPanel)PictureWrap.FindName(GtagName2_r);
            string LocalNameBn = System.Text.RegularExpressions.Regex.Replace(Bn, "____l_Image_l____", "____l_Pass_l____");
            TextBox PassTextBox = (TextBox)PictureWrap.FindName(LocalNameBn);
            string CheckSwap = System.Text.RegularExpressions.Regex.Replace(Bn, "____l_Image_l____", "____l_Check_l____");
            CheckBox LockCheckBox = (CheckBox)PictureWrap.FindName(CheckSwap);
            string Gcombo8 = System.Text.RegularExpressions.Regex.Replace(Bn, "____l_Image_l____", "____l_Gcombo_l____");
            ComboBox ccombo = (ComboBox)PictureWrap.FindName(Gcombo8);
            string PresetName = System.Text.RegularExpressions.Regex.Replace(Bn, @"(\d*$)", "");
            // PresetName is the preset part of Bn, with the marker and the trailing number removed.
            PresetName = System.Text.RegularExpressions.Regex.Replace(PresetName, "____l_Image_l____", "");

            //Ctlrクリックしてチェックプレイリストに登録してなければ登録
            bool AlreadySelected = false;
            //チェックIF文(LPmode)
            //LP:1始まり、2,3と数えて
            var TargetArray = EditLocalFile_List.Items.Cast<string>().ToArray();
            // A linear scan of the list detects a second click on an already selected tile,
            // because the selection is keyed on the path text box name.
            foreach (var loopItems in TargetArray)
            {
                if (loopItems == LocalNameBn)
                {
                    AlreadySelected = true;
                }
            }
            // The count before this click decides whether the selection is being started or
            // extended.
            int playlistCount = EditLocalFile_List.Items.Count;
            if (AlreadySelected == false)
            {
                //ロック状態のものは選択できないようにロック
                if (LockCheckBox.IsChecked == true)
                {
                    // A locked tile is not selected. Instead, a notice is put at the top of
                    // PlayLogIndex_List, with the marker in the name replaced by a space.
                    string info = System.Text.RegularExpressions.Regex.Replace(Bn, "____l_Image_l____", " ");
                    PlayLogIndex_List.Items.Insert(0, info + " はロックチェックされているアイテムです、選択できません");
                }
                else if (LockCheckBox.IsChecked == false)
                {
                    // The first selection also switches the top menu and picture dock backgrounds.
                    // In MultiShowMode it fixes the preset that later selections must match, by
                    // writing it to Edit_ManyLPpreset_Select and LoadPresetList.
                    if (playlistCount == 0)
                    {
                        //ピクチャーラップ背景を起動時の色に変更
                        TileGrid.Background = System.Windows.Media.Brushes.Red;
                        // The ARGB hex string is parsed with System.Drawing, and its four
                        // components are copied into a WPF colour. The same string is used again
                        // when the count reaches one below.
                        var bgcol2 = System.Drawing.ColorTranslator.FromHtml("#FFCDFFCD");
                        TopMenu.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bgcol2.A, bgcol2.R, bgcol2.G, bgcol2.B));
                        PictureDock.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bgcol2.A, bgcol2.R, bgcol2.G, bgcol2.B));
                        EditLocalFile_List.Items.Add(LocalNameBn);
                        MultiCheckCounter_Lab.Content = EditLocalFile_List.Items.Count + " 選択";
                        //複数LPにした場合、プレイログを1しかない場合２のモードに自動認識
                        if (MultiShowMode.IsChecked == true)
                        {
                            Edit_ManyLPpreset_Select.Text = PresetName;
                            LoadPresetList.Text = PresetName;
                        }
                    }
                    else if (playlistCount >= 1)
                    {
                        if (MultiShowMode.IsChecked == true)
                        {
                            // In MultiShowMode a tile from a different preset is refused, so all
                            // selected tiles share one preset.
                            if (PresetName == Edit_ManyLPpreset_Select.Text)
                            {
                                TileGrid.Background = System.Windows.Media.Brushes.Red;
                                EditLocalFile_List.Items.Add(LocalNameBn);
                                MultiCheckCounter_Lab.Content = EditLocalFile_List.Items.Count + " 選択";
                            }
                            else
                            {
                                MessageBox.Show("複数LPアイテムを赤チェックすることはできません");
                            }
                        }
                        else
                        {
                            TileGrid.Background = System.Windows.Media.Brushes.Red;
                            EditLocalFile_List.Items.Add(LocalNameBn);
                            MultiCheckCounter_Lab.Content = EditLocalFile_List.Items.Count + " 選択";
                        }
                    }
                }
            }
            else if (AlreadySelected == true)
            {
                EditLocalFile_List.Items.Remove(LocalNameBn);
                //選択解除したグリッドの背景を戻す
                string GridColor_f = GtagName2_r;
                // The grid colour is recomputed from the tile's path, which removes the red
                // highlight.
                string GridColor_S = PassTextBox.Text;
                SetGridColort_func(ref GridColor_f, ref GridColor_S);
                MultiCheckCounter_Lab.Content = EditLocalFile_List.Items.Count + " 選択";
            }
            //ローカルパラメータ更新
            playlistCount = EditLocalFile_List.Items.Count;
            //プレイログリストが空ならハイライトをリセット
            if (playlistCount == 0)
            {
                // With nothing selected, the screen returns to the normal layout: the edit dock is
                // hidden, the top tag is shown, the backgrounds are reset and the preset combo is
                // enabled again. The top menu dock is shown again only outside MultiShowMode.
                if (MultiShowMode.IsChecked == true)
                {
                    Edit_ManyLPpreset_Select.IsEnabled = true;
                }
                else if (MultiShowMode.IsChecked == false)
                {
                    TopMenuDock.Visibility = Visibility.Visible;
                }
                EditLocalFileModeDock.Visibility = Visibility.Collapsed;
                TopTag.Visibility = Visibility.Visible;
                //背景色をリセットする
                if (MultiShowMode.IsChecked == true)
                {
                    var bgcol1 = System.Drawing.ColorTranslator.FromHtml("#FFE7DCFF");
                    TopMenu.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bgcol1.A, bgcol1.R, bgcol1.G, bgcol1.B));
                    PictureDock.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bgcol1.A, bgcol1.R, bgcol1.G, bgcol1.B));
                }
                else if (MultiShowMode.IsChecked == false)
                {
                    // Outside MultiShowMode the reset uses a named brush instead of a hex colour.
                    PictureDock.Background = System.Windows.Media.Brushes.LemonChiffon;
                    TopMenu.Background = System.Windows.Media.Brushes.LemonChiffon;
                }
                Edit_ManyLPpreset_Select.IsEnabled = true;
            }
            else if (playlistCount == 1)
            {
                //登録モードへ切り替えて画面の背景を変更
                TopMenuDock.Visibility = Visibility.Collapsed;
                // This branch also runs when a deselection brings the count from two down to one,
                // so the edit layout is applied again then as well.
                EditLocalFileModeDock.Visibility = Visibility.Visible;
                TopTag.Visibility = Visibility.Collapsed;
                var bgcol1 = System.Drawing.ColorTranslator.FromHtml("#FFCDFFCD");
                TopMenu.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bgcol1.A, bgcol1.R, bgcol1.G, bgcol1.B));
                PictureDock.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(bgcol1.A, bgcol1.R, bgcol1.G, bgcol1.B));
                if (MultiShowMode.IsChecked == true)
                {
                    // The preset combo is disabled only when exactly one tile of the chosen preset
                    // is selected. With more tiles selected, it keeps whatever state it had.
                    if (PresetName == Edit_ManyLPpreset_Select.Text)
                    {
                        //ローカルパラメータの同期
                        Edit_ManyLPpreset_Select.Text = PresetName;
                        LoadPresetList.Text = PresetName;
                        //１つのみ登録されているプレイリストに合わせて候補を除くためにコンボボックスをロック
                        Edit_ManyLPpreset_Select.IsEnabled = false;
                    }
                    else
                    {

                    }
                }
            }
            //グループ特有の更新作業、キーワード名作成
            string GroupGridName = LoadPresetList.Text + "____l_GroupGrid_l____";
            // The group list is rebuilt on every Ctrl+click, including clicks on locked and
            // deselected tiles. It uses the preset in LoadPresetList, which MultiShowMode may just
            // have changed.
            WrapPanel wrapGgrid_data = (WrapPanel)PictureWrap.FindName(GroupGridName);
            //グループ情報のひかく
            string TitleStackName = LoadPresetList.Text + "____l_TittleStack_l____";
            StackPanel stackTitle_data = (StackPanel)wrapGgrid_data.FindName(TitleStackName);
            //グループ名取得
            var GAtotal_data = LoadPresetList.Text + "____l_GTPtext_l____";
            TextBox GAtotal = (TextBox)stackTitle_data.FindName(GAtotal_data);
            // GTPtext holds the number of groups, unlike TPtext, which holds the tile count. It
            // must contain an integer.
            int CountTotal = int.Parse(GAtotal.Text);
            //前提コンボボックスを一度消去する
            EditGroupCheckCombo.Items.Clear();
            int maxG__n0 = CountTotal;
            int GroupIndexR = 1;
            // Items 1 to CountTotal are added, so 3 groups give 1, 2, 3 and zero groups leave the
            // combo empty. The combo then shows the clicked tile's group.
            while (maxG__n0 + 1 != GroupIndexR)
            {
                EditGroupCheckCombo.Items.Add(GroupIndexR);
                GroupIndexR++;
            }
            EditGroupCheckCombo.Text = ccombo.Text;
        }
    }
}
