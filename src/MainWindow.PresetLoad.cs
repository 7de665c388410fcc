using Microsoft.VisualBasic;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Pix_Lunch
{
    public partial class MainWindow
    {

        /// <summary>
        /// PresetList names the preset file to read and is the prefix of every element name created
        /// here. It must form a valid WPF element name, because setting Name with characters such
        /// as spaces throws. This method only reads the ref value. Before the call,
        /// LoadPresetList.Text must hold the preset's folder; the file's first line replaces it
        /// during reading.
        /// </summary>
        void PresetLoad_Func(ref string PresetList)
        {
           OutText__p.Text = PresetList;
            //GroupGrid
            var Grid = new WrapPanel { Name = PresetList + "____l_GroupGrid_l____", VerticalAlignment = VerticalAlignment.Stretch };

            //検索部
            var _sortStack = new StackPanel { Name = PresetList + "____l_SortStack_l____", Width = 4096, Height = 32, Background = Brushes.Salmon, Orientation = Orientation.Horizontal };
            // The 4096 width on the strip above fills a whole row of the parent WrapPanel whenever
            // that panel is narrower. As a result, the strips stack vertically instead of sitting
            // side by side.
            var _buttonHandS = new Button { Name = PresetList + "____l_ButtonHandS_l____", Width = 32, Height = 22, Content = "詳細" };
            var _sortComboLb = new Label { Name = PresetList + "____l_SortComboLb_l____", Content = "  検索メニュー", Width = 80, VerticalContentAlignment = VerticalAlignment.Center };
            // Tooltips 1 to 7 match the left-to-right order in which these controls are added to
            // _sortStack, after the detail button and the label.
            var _sortCombo = new ComboBox { Name = PresetList + "____l_SortCombo_l____", Width = 200, Height = 22, ToolTip = "[ 1.検索リストメニュー ] クリックで検索List表示、右クリックで種類別メニュー表示", VerticalContentAlignment = VerticalAlignment.Center };
            var _sortShowBtn = new Button { Name = PresetList + "____l_SortShowBtn_l____", Width = 120, Height = 30, Margin = new Thickness(5, 0, 0, 0), ToolTip = "[ 2.検索ボタン ] クリックで次の要素表示、右クリックで全表示", Content = "検索表示" };
            var _sortTxt = new TextBox { Name = PresetList + "____l_SortTxt_l____", Text = "", Width = 380, Height = 22, Margin = new Thickness(15, 0, 0, 0), ToolTip = "[ 3.検索要素入力欄 ] 検索名登録テキストボックス※EnterキーでLP検索", VerticalContentAlignment = VerticalAlignment.Center };
            var _sortIndexTxt = new TextBox { Name = PresetList + "____l_SortIndexTxt_l____", Text = "", Width = 180, Height = 22, Margin = new Thickness(5, 0, 0, 0), ToolTip = "[ 4.検索要素補足説明入力欄 ]検索名の補足説明登録テキストボックス", VerticalContentAlignment = VerticalAlignment.Center };
            var _sortAddBtn = new Button { Name = PresetList + "____l_SortAddBtn_l____", Width = 36, Height = 30, Margin = new Thickness(10, 0, 0, 0), ToolTip = "[ 5.検索要素追加ボタン ] 左のテキストボックス２つを元に新規検索要素を登録する", Content = "追加" };
            var _sortDelBtn = new Button { Name = PresetList + "____l_SortDelBtn_l____", Width = 36, Height = 30, Margin = new Thickness(10, 0, 0, 0), ToolTip = "[ 6.検索要素削除ボタン ] 1.検索リストメニューで選択中の検索要素を削除する", Content = "削除" };
            var _sortNameSortBtn = new Button { Name = PresetList + "____l_SortNameSortBtn_l____", Width = 36, Height = 30, Margin = new Thickness(10, 0, 0, 0), ToolTip = "[ 7.検索要素Sortボタン ] 検索要素をあいうえお順に並び替える", Content = "Sort" };

            //非表示リスト
            var _listPass = new ListBox { Name = PresetList + "____l_ListPass_l____", Visibility = Visibility.Collapsed };
            var _listIndex = new ListBox { Name = PresetList + "____l_ListIndex_l____", Visibility = Visibility.Collapsed };
            var _listCheck = new ListBox { Name = PresetList + "____l_ListCheck_l____", Visibility = Visibility.Collapsed };

            //タイトル部
            var _tittleStack = new StackPanel { Name = PresetList + "____l_TittleStack_l____", Background = Brushes.Salmon, Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Stretch, Visibility = Visibility.Collapsed };
            var _plLabel = new Label { Name = PresetList + "____l_PLlabel_l____", Content = "LP名", Width = 40, VerticalContentAlignment = VerticalAlignment.Center };
            // _plText is the only title box that no file line overwrites. Its preset name later
            // starts the route text that is added to ReturnOrigin_LayoutStorage_Txt.
            var _plText = new TextBox { Name = PresetList + "____l_PLtext_l____", Text = OutText__p.Text, Width = 100, Height = 22, IsReadOnly = true, VerticalContentAlignment = VerticalAlignment.Center };
            var _tpLabel = new Label { Name = PresetList + "____l_TPlabel_l____", Content = "     ファイル総数", Width = 90, VerticalContentAlignment = VerticalAlignment.Center };
            // Nothing in this method writes _tpText again. Its text is copied into the group
            // summary label and the show-button caption, and that label token is then parsed back
            // with int.Parse, so it must stay numeric.
            var _tpText = new TextBox { Name = PresetList + "____l_TPtext_l____", Text = "0", Width = 60, Height = 22, IsReadOnly = true, VerticalContentAlignment = VerticalAlignment.Center };
            var _gtpLabel = new Label { Name = PresetList + "____l_GTPlabel_l____", Content = "     グループ総数", Width = 90, VerticalContentAlignment = VerticalAlignment.Center };
            var _gtpText = new TextBox { Name = PresetList + "____l_GTPtext_l____", Text = "0", Width = 60, Height = 22, IsReadOnly = true, VerticalContentAlignment = VerticalAlignment.Center };
            var _indLabel = new Label { Name = PresetList + "____l_Indlabel_l____", Content = "     プリ説", Width = 60, VerticalContentAlignment = VerticalAlignment.Center };
            var _indText = new TextBox { Name = PresetList + "____l_Indtext_l____", Text = "0", Width = 700, VerticalAlignment = VerticalAlignment.Stretch, VerticalContentAlignment = VerticalAlignment.Stretch, HorizontalAlignment = HorizontalAlignment.Stretch, HorizontalContentAlignment = HorizontalAlignment.Stretch, ToolTip = "LPの仕様説明欄入力枠", TextWrapping = TextWrapping.Wrap, AcceptsReturn = true };

            //タイトルサブ部
            var _tittleSub = new StackPanel { Name = PresetList + "____l_TittleSub_l____", Width = 4096 };
            // The title strip gets its fixed height here rather than in its initializer. Its
            // siblings before and after are 4096 wide, so it still ends up on a row of its own.
            _tittleStack.Height = 32;
            _tittleSub.Background = Brushes.Salmon;
            _tittleSub.Orientation = Orientation.Horizontal;
            _tittleSub.Visibility = Visibility.Collapsed;
            var _cTimeL = new Label { Name = PresetList + "____l_cTimeL_l____", Content = "作成日時", Width = 60, VerticalContentAlignment = VerticalAlignment.Center };
            var _cTimeT = new TextBox { Name = PresetList + "____l_cTimeT_l____", Text = OutText__p.Text, Width = 150, Height = 22, IsReadOnly = true, VerticalContentAlignment = VerticalAlignment.Center };
            var _sTimeL = new Label { Name = PresetList + "____l_sTimeL_l____", Content = "前回読込", Width = 60, VerticalContentAlignment = VerticalAlignment.Center };
            var _sTimeT = new TextBox { Name = PresetList + "____l_sTimeT_l____", Text = OutText__p.Text, Width = 150, Height = 22, IsReadOnly = true, VerticalContentAlignment = VerticalAlignment.Center };
            var _tCountL = new Label { Name = PresetList + "____l_tCountL_l____", Content = "総読込回数", Width = 70, VerticalContentAlignment = VerticalAlignment.Center };
            var _tCountT = new TextBox { Name = PresetList + "____l_tCountT_l____", Text = OutText__p.Text, Width = 120, Height = 22, IsReadOnly = true, VerticalContentAlignment = VerticalAlignment.Center };
            var _tFoldL = new Label { Name = PresetList + "____l_tFoldL_l____", Content = "Folder読込設定", Width = 92, VerticalContentAlignment = VerticalAlignment.Center };
            var _tFoldT = new TextBox { Name = PresetList + "____l_tFoldT_l____", Text = "基本モード", Width = 60, Height = 22, IsReadOnly = true, VerticalContentAlignment = VerticalAlignment.Center };
            // The combo is filled from @Pass.txt after the main file has been read.
            var _tFpassT = new ComboBox { Name = PresetList + "____l_tFpassT_l____", Width = 360, Height = 22, VerticalContentAlignment = VerticalAlignment.Center };

            //検索設定部
            var _tittleSubSub = new StackPanel { Name = PresetList + "____l_TittleSubSub_l____", Width = 4096, Height = 32, Background = Brushes.Salmon, Orientation = Orientation.Horizontal, Visibility = Visibility.Collapsed };
            var _searchTxt = new TextBox { Name = PresetList + "____l_SearchTxt_l____", Width = 150, Height = 22, IsReadOnly = true, VerticalContentAlignment = VerticalAlignment.Center };
            var _disSearchExt = new ComboBox { Name = PresetList + "____l_DisSearchExt_l____", Width = 60, Height = 22, VerticalContentAlignment = VerticalAlignment.Center };
            var _localSoftSet = new ComboBox { Name = PresetList + "____l_LocalSoftSet_l____", Width = 60, Height = 22, VerticalContentAlignment = VerticalAlignment.Center };
            var _deepFolder = new TextBox { Name = PresetList + "____l_DeepFolder_l____", Width = 150, Height = 22, IsReadOnly = true, VerticalContentAlignment = VerticalAlignment.Center };
            var _trimPicture = new TextBox { Name = PresetList + "____l_TrimPicture_l____", Width = 150, Height = 22, IsReadOnly = true, VerticalContentAlignment = VerticalAlignment.Center };

            //タグ部
            var _tagGroup = new StackPanel { Name = PresetList + "____l_TagGroup_l____", Width = 4096, Height = 32, Background = Brushes.Salmon, Orientation = Orientation.Horizontal, Visibility = Visibility.Collapsed };
            var _tagALabel = new Label { Name = PresetList + "____l_labelAL_l____", Content = "タグA", Width = 37, VerticalContentAlignment = VerticalAlignment.Center };
            var _tagACombo = new ComboBox { Name = PresetList + "____l_labelAT_l____" };
            // Each tag combo gets its own copy of the matching Tag_X_ListBox items as they are at
            // load time; it holds no binding to the list box. Cast<string> throws
            // InvalidCastException if any item is not a string.
            foreach (string _tag in Tag_A_ListBox.Items.Cast<string>().ToArray())
            {
                _tagACombo.Items.Add(_tag);
            }
            _tagACombo.Width = 180;
            _tagACombo.Height = 22;
            _tagACombo.VerticalContentAlignment = VerticalAlignment.Center;
            var _tagBLabel = new Label { Name = PresetList + "____l_labelBL_l____", Content = "タグB", Width = 37, VerticalContentAlignment = VerticalAlignment.Center };
            var _tagBCombo = new ComboBox { Name = PresetList + "____l_labelBT_l____" };
            foreach (string _tag in Tag_B_ListBox.Items.Cast<string>().ToArray())
            {
                _tagBCombo.Items.Add(_tag);
            }
            _tagBCombo.Width = 180;
            _tagBCombo.Height = 22;
            _tagBCombo.VerticalContentAlignment = VerticalAlignment.Center;
            var _tagCLabel = new Label { Name = PresetList + "____l_labelCL_l____", Content = "タグC", Width = 37, VerticalContentAlignment = VerticalAlignment.Center };
            var _tagCCombo = new ComboBox { Name = PresetList + "____l_labelCT_l____" };
            foreach (string _tag in Tag_C_ListBox.Items.Cast<string>().ToArray())
            {
                _tagCCombo.Items.Add(_tag);
            }
            _tagCCombo.Width = 180;
            _tagCCombo.Height = 22;
            _tagCCombo.VerticalContentAlignment = VerticalAlignment.Center;
            var _tagDLabel = new Label { Name = PresetList + "____l_labelDL_l____", Content = "タグD", Width = 37, VerticalContentAlignment = VerticalAlignment.Center };
            var _tagDCombo = new ComboBox { Name = PresetList + "____l_labelDT_l____" };
            foreach (string _tag in Tag_D_ListBox.Items.Cast<string>().ToArray())
            {
                _tagDCombo.Items.Add(_tag);
            }
            _tagDCombo.Width = 180;
            _tagDCombo.Height = 22;
            _tagDCombo.VerticalContentAlignment = VerticalAlignment.Center;
            var _tagELabel = new Label { Name = PresetList + "____l_labelEL_l____", Content = "タグE", Width = 37, VerticalContentAlignment = VerticalAlignment.Center };
            var _tagECombo = new ComboBox { Name = PresetList + "____l_labelET_l____" };
            foreach (string _tag in Tag_E_ListBox.Items.Cast<string>().ToArray())
            {
                _tagECombo.Items.Add(_tag);
            }
            _tagECombo.Width = 180;
            _tagECombo.Height = 22;
            _tagECombo.VerticalContentAlignment = VerticalAlignment.Center;
            var _tagFLabel = new Label { Name = PresetList + "____l_labelFL_l____", Content = "タグF", Width = 37, VerticalContentAlignment = VerticalAlignment.Center };
            var _tagFCombo = new ComboBox { Name = PresetList + "____l_labelFT_l____" };
            foreach (string _tag in Tag_F_ListBox.Items.Cast<string>().ToArray())
            {
                _tagFCombo.Items.Add(_tag);
            }
            _tagFCombo.Width = 180;
            _tagFCombo.Height = 22;
            _tagFCombo.VerticalContentAlignment = VerticalAlignment.Center;

            //画像部
            var _picWrap = new WrapPanel { Name = PresetList + "____l_PicWrap_l____" };

            //イベント登録
            _buttonHandS.Click += HideIndex_func;
            _sortAddBtn.Click += SortComboAdd_func;
            _sortDelBtn.Click += SortTextDeleteBtn_func;
            _sortNameSortBtn.Click += SortComboIndex_func;
            _sortCombo.GotFocus += SortChangeCombo_func;
            _sortCombo.MouseRightButtonUp += SortCombo_RightBtnMenu_func;
            _sortTxt.KeyDown += SortTxt_KeyDown_func;
            _sortShowBtn.MouseRightButtonUp += SortShowBtn_Click_func;
            _sortShowBtn.Click += SortCombo1DownMove_func;

            //配置と名前登録
            PictureWrap.Children.Add(Grid);
            // Grid is placed under PictureWrap before any name is registered, and each child is
            // added before its name is registered through its parent. RegisterName stores the name
            // in the nearest enclosing namescope and throws ArgumentException when the name is
            // already present. So the same PresetList cannot be loaded again while its earlier
            // names remain registered.
            PictureWrap.RegisterName(Grid.Name, Grid);
            Grid.Children.Add(_sortStack);
            Grid.RegisterName(_sortStack.Name, _sortStack);
            _sortStack.Children.Add(_buttonHandS);
            _sortStack.RegisterName(_buttonHandS.Name, _buttonHandS);
            _sortStack.Children.Add(_sortComboLb);
            _sortStack.RegisterName(_sortComboLb.Name, _sortComboLb);
            _sortStack.Children.Add(_sortCombo);
            _sortStack.RegisterName(_sortCombo.Name, _sortCombo);
            _sortStack.Children.Add(_sortShowBtn);
            _sortStack.RegisterName(_sortShowBtn.Name, _sortShowBtn);
            _sortStack.Children.Add(_sortTxt);
            _sortStack.RegisterName(_sortTxt.Name, _sortTxt);
            _sortStack.Children.Add(_sortIndexTxt);
            _sortStack.RegisterName(_sortIndexTxt.Name, _sortIndexTxt);
            _sortStack.Children.Add(_sortAddBtn);
            _sortStack.RegisterName(_sortAddBtn.Name, _sortAddBtn);
            _sortStack.Children.Add(_sortDelBtn);
            _sortStack.RegisterName(_sortDelBtn.Name, _sortDelBtn);
            _sortStack.Children.Add(_sortNameSortBtn);
            _sortStack.RegisterName(_sortNameSortBtn.Name, _sortNameSortBtn);
            // The order of these Children.Add calls sets the on-screen order, not the order of the
            // declarations above. The order is: search strip, search-settings strip, hidden lists,
            // title strip, title sub strip, tag strip, and the picture area last.
            Grid.Children.Add(_tittleSubSub);
            Grid.RegisterName(_tittleSubSub.Name, _tittleSubSub);
            _tittleSubSub.Children.Add(_searchTxt);
            _tittleSubSub.RegisterName(_searchTxt.Name, _searchTxt);
            _tittleSubSub.Children.Add(_disSearchExt);
            _tittleSubSub.RegisterName(_disSearchExt.Name, _disSearchExt);
            _tittleSubSub.Children.Add(_localSoftSet);
            _tittleSubSub.RegisterName(_localSoftSet.Name, _localSoftSet);
            _tittleSubSub.Children.Add(_deepFolder);
            _tittleSubSub.RegisterName(_deepFolder.Name, _deepFolder);
            _tittleSubSub.Children.Add(_trimPicture);
            _tittleSubSub.RegisterName(_trimPicture.Name, _trimPicture);
            Grid.Children.Add(_listPass);
            Grid.RegisterName(_listPass.Name, _listPass);
            Grid.Children.Add(_listIndex);
            Grid.RegisterName(_listIndex.Name, _listIndex);
            Grid.Children.Add(_listCheck);
            Grid.RegisterName(_listCheck.Name, _listCheck);
            Grid.Children.Add(_tittleStack);
            Grid.RegisterName(_tittleStack.Name, _tittleStack);
            _tittleStack.Children.Add(_plLabel);
            _tittleStack.RegisterName(_plLabel.Name, _plLabel);
            _tittleStack.Children.Add(_plText);
            _tittleStack.RegisterName(_plText.Name, _plText);
            _tittleStack.Children.Add(_tpLabel);
            _tittleStack.RegisterName(_tpLabel.Name, _tpLabel);
            _tittleStack.Children.Add(_tpText);
            _tittleStack.RegisterName(_tpText.Name, _tpText);
            _tittleStack.Children.Add(_gtpLabel);
            _tittleStack.RegisterName(_gtpLabel.Name, _gtpLabel);
            _tittleStack.Children.Add(_gtpText);
            _tittleStack.RegisterName(_gtpText.Name, _gtpText);
            _tittleStack.Children.Add(_indLabel);
            _tittleStack.RegisterName(_indLabel.Name, _indLabel);
            _tittleStack.Children.Add(_indText);
            _tittleStack.RegisterName(_indText.Name, _indText);
            Grid.Children.Add(_tittleSub);
            Grid.RegisterName(_tittleSub.Name, _tittleSub);
            _tittleSub.Children.Add(_cTimeL);
            _tittleSub.RegisterName(_cTimeL.Name, _cTimeL);
            _tittleSub.Children.Add(_cTimeT);
            _tittleSub.RegisterName(_cTimeT.Name, _cTimeT);
            _tittleSub.Children.Add(_sTimeL);
            _tittleSub.RegisterName(_sTimeL.Name, _sTimeL);
            _tittleSub.Children.Add(_sTimeT);
            _tittleSub.RegisterName(_sTimeT.Name, _sTimeT);
            _tittleSub.Children.Add(_tCountL);
            _tittleSub.RegisterName(_tCountL.Name, _tCountL);
            _tittleSub.Children.Add(_tCountT);
            _tittleSub.RegisterName(_tCountT.Name, _tCountT);
            _tittleSub.Children.Add(_tFoldL);
            _tittleSub.RegisterName(_tFoldL.Name, _tFoldL);
            _tittleSub.Children.Add(_tFoldT);
            _tittleSub.RegisterName(_tFoldT.Name, _tFoldT);
            _tittleSub.Children.Add(_tFpassT);
            _tittleSub.RegisterName(_tFpassT.Name, _tFpassT);
            Grid.Children.Add(_tagGroup);
            Grid.RegisterName(_tagGroup.Name, _tagGroup);
            _tagGroup.Children.Add(_tagALabel);
            _tagGroup.RegisterName(_tagALabel.Name, _tagALabel);
            _tagGroup.Children.Add(_tagACombo);
            _tagGroup.RegisterName(_tagACombo.Name, _tagACombo);
            _tagGroup.Children.Add(_tagBLabel);
            _tagGroup.RegisterName(_tagBLabel.Name, _tagBLabel);
            _tagGroup.Children.Add(_tagBCombo);
            _tagGroup.RegisterName(_tagBCombo.Name, _tagBCombo);
            _tagGroup.Children.Add(_tagCLabel);
            _tagGroup.RegisterName(_tagCLabel.Name, _tagCLabel);
            _tagGroup.Children.Add(_tagCCombo);
            _tagGroup.RegisterName(_tagCCombo.Name, _tagCCombo);
            _tagGroup.Children.Add(_tagDLabel);
            _tagGroup.RegisterName(_tagDLabel.Name, _tagDLabel);
            _tagGroup.Children.Add(_tagDCombo);
            _tagGroup.RegisterName(_tagDCombo.Name, _tagDCombo);
            _tagGroup.Children.Add(_tagELabel);
            _tagGroup.RegisterName(_tagELabel.Name, _tagELabel);
            _tagGroup.Children.Add(_tagECombo);
            _tagGroup.RegisterName(_tagECombo.Name, _tagECombo);
            _tagGroup.Children.Add(_tagFLabel);
            _tagGroup.RegisterName(_tagFLabel.Name, _tagFLabel);
            _tagGroup.Children.Add(_tagFCombo);
            _tagGroup.RegisterName(_tagFCombo.Name, _tagFCombo);
            // _picWrap is added last, so it sits below every strip. It has no children at this
            // point.
            Grid.Children.Add(_picWrap);
            Grid.RegisterName(_picWrap.Name, _picWrap);

            //@フォルダから必要な情報を抽出してくる
            string _currentDir = System.Environment.CurrentDirectory;
            // The path is built from Environment.CurrentDirectory, so it depends on the process's
            // working directory. For example, working directory C:\App, folder G1 and PresetList
            // P1 open C:\App\MM\SamP\G1\P1.txt.
            string _getFilePath = _currentDir + "\\MM\\SamP\\" + LoadPresetList.Text + "\\";                      //＊@フォルダのPath取得＊
            // Every file in this method is read as Shift-JIS. The StreamReader constructor throws
            // if the preset file is missing, and by then the panel has already been added and its
            // names registered.
            System.IO.StreamReader sr = new System.IO.StreamReader(_getFilePath + PresetList + ".txt", System.Text.Encoding.GetEncoding("shift_jis"));            //＊@フォルダからアクセス先LPのテキストファイルを取得＊
            string _line;	//＊StreamReaderからWhileで引っ張って来た行数ごとのデータを格納する変数＊
            string _load_pass = "";
            string _load_index = "";
            string _load_check = "";
            string _load_thumb = "";
            // These five variables collect one item's four lines, plus its derived thumbnail path,
            // until the group is complete.
            int _load_Combo = 0;

            // This value is passed unchanged, by ref, to every LoadPicMicro call.
            string _oldNameOrNot = "Reload";
            int _ct = 0;            //＊テキストファイルの何行目であるか格納する変数＊

            string _check_shift = "oPass";            //＊詳細部で読み込む項目を切り替える変数＊
            string _onlyOrAll = "";

            while ((_line = sr.ReadLine()) != null)
            {
                // _ct is incremented before the checks, so the first line read is number 1, and
                // the else-if chain below dispatches on that number.
                _ct++;

              //リスト名取得
                if (_ct == 1)
                {
                    // The first line replaces LoadPresetList.Text. Every later path (thumbnails,
                    // @Pass.txt, @Sort.txt) and every later name lookup uses this new value, not
                    // the folder used to open this file. For example, if the file was opened from
                    // folder G1 and its first line is G2, the side files are read from MM\SamP\G2.
                    LoadPresetList.Text = _line;
                }
                //プリ説取得
                else if (_ct == 2)
                {
                    string _indtmp = _line;
                    // The description is stored on one line with @@@ as the line break, so
                    // "one@@@two" shows as two lines in _indText.
                    _indtmp = Regex.Replace(_indtmp, "@@@", System.Environment.NewLine);
                    _indText.Text = _indtmp;
                }
                //ファイル数取得1
                else if (_ct == 3)
                {
                    TotalItemCount.Text = "0";
                    _tCountT.Text = "0";
                }
                //ファイル数取得2
                else if (_ct == 4)
                {
                    PluMinCombo.Items.Clear();
                    _gtpText.Text = _line;
                    int _tn = int.Parse(_line);
                    int _tmp = 1;
                    while (_tn > 0)
                    {
                        PluMinCombo.Items.Add(_tmp);
                        _tn--;
                        _tmp++;
                    }
                    PluMinCombo.Text = "1";
                }
               //作成日時取得
                else if (_ct == 5)
                {
                    _cTimeT.Text = _line;
                }
               //前回読込時間取得
                else if (_ct == 6)
                {
                    _sTimeT.Text = _line;
                }
               //読み込み回数取得
                else if (_ct == 7)
                {
                    int _sa = int.Parse(_line);

                    _sa++;

                    _tCountT.Text = _sa + "";
                }
               //フォルダの読込設定取得
                else if (_ct == 8)
                {
                    _tFoldT.Text = _line;
                }
               //ファイル先取得
                else if (_ct == 9)
                {
                    _searchTxt.Text = _line;
                }
               //検索メガ取得
                else if (_ct == 10)
                {
                    Regex regSearchMode = new Regex(@"(^\S*)", RegexOptions.IgnoreCase);
                    string _SearchModetxt = _line;

                    _disSearchExt.Items.Clear();
                    int _tokenIndex = 0;
                    // The loop ends once the text is empty. Trailing whitespace after the second
                    // token or later leaves one extra empty item in _disSearchExt, because the
                    // last pass matches an empty run and adds it.
                    while (_SearchModetxt != "")
                    {
                        if (_tokenIndex == 0)
                        {
                            _tokenIndex++;
                            _SearchModetxt = Regex.Replace(_SearchModetxt, @"(^\s*)", "");
                            Match _SearchModematch = regSearchMode.Match(_SearchModetxt);
                            _SearchModetxt = Regex.Replace(_SearchModetxt, @"(^\S*)", "");
                            // _onlyOrAll keeps the first token for the route text built after
                            // reading. It stays empty if the file has fewer than ten lines.
                            _onlyOrAll = _SearchModematch + "";

                            // The caption is set to the other of the two mode names. Any other
                            // first token leaves the caption as it was.
                            if (_SearchModematch + "" == "標準レイアウト")
                            {
                                Thumb_OnlyOrAll_ChangeLayout.Content = "サムネのみ表示";

                            }
                            else if (_SearchModematch + "" == "サムネのみ表示")
                            {
                                Thumb_OnlyOrAll_ChangeLayout.Content = "標準レイアウト";

                            }
                        }
                        else if (_tokenIndex == 1)
                        {
                            _tokenIndex++;

                            _SearchModetxt = Regex.Replace(_SearchModetxt, @"(^\s*)", "");
                            Match _SearchModematch = regSearchMode.Match(_SearchModetxt);
                            _SearchModetxt = Regex.Replace(_SearchModetxt, @"(^\S*)", "");

                            // Only these two exact strings change the checkbox. Any other second
                            // token leaves its state untouched.
                            if (_SearchModematch + "" == "拡張子のみ")
                            {
                                ExtensionOnlyOrFile_Check.IsChecked = false;

                            }
                            else if (_SearchModematch + "" == "名前も含む")
                            {
                                ExtensionOnlyOrFile_Check.IsChecked = true;

                            }

                        }
                        else
                        {
                            _SearchModetxt = Regex.Replace(_SearchModetxt, @"(^\s*)", "");
                            Match _SearchModematch = regSearchMode.Match(_SearchModetxt);
                            _disSearchExt.Items.Add(_SearchModematch + "");
                            _SearchModetxt = Regex.Replace(_SearchModetxt, @"(^\S*)", "");
                        }

                    }
                }

               //セーブターゲット取得
                else if (_ct == 11)
                {
                    _localSoftSet.Items.Clear();
                    _localSoftSet.Items.Add(_line);
                }
               //1取得
                else if (_ct == 12)
                {
                    _localSoftSet.Items.Add(_line);
                }
               //2取得
                else if (_ct == 13)
                {
                    _localSoftSet.Items.Add(_line);
                }
               //フォルダファイル先読みファーストフォルダ取得
                else if (_ct == 14)
                {
                    _deepFolder.Text = _line;
                }
               //フォルダファイル先読みセカンドフォルダ取得
                else if (_ct == 15)
                {
                    _trimPicture.Text = _line;
                }
               //A
                else if (_ct == 16)
                {
                    _tagACombo.Text = _line;
                }
               //B
                else if (_ct == 17)
                {
                    _tagBCombo.Text = _line;
                }
               //C
                else if (_ct == 18)
                {
                    _tagCCombo.Text = _line;
                }
               //D
                else if (_ct == 19)
                {
                    _tagDCombo.Text = _line;
                }
               //E
                else if (_ct == 20)
                {
                    _tagECombo.Text = _line;
                }
               //F
                else if (_ct == 21)
                {
                    _tagFCombo.Text = _line;
                }



              //ここから詳細部作成
                else if (_ct >= 22)
                {
                    switch (_check_shift)
                    {
                        //Pass取得
                        case "oPass":
                            string _presetName = LoadPresetList.Text;
                            _load_pass = _line;
                            string _metaName = MetaChange_Lt.setMeta(_load_pass);
                            _load_thumb = "\\MM\\SamP\\" + _presetName + "\\" + _metaName + ".jpg";
                            _check_shift = "oText";
                            break;
                        //Index取得
                        case "oText":
                            _load_index = _line;
                            _check_shift = "oCombo";
                            break;
                        //Combo取得
                        case "oCombo":
                            // The third line of each group must be an integer, or int.Parse throws
                            // and the rest of the load does not run.
                            _load_Combo = int.Parse(_line);
                            _check_shift = "oChack";
                            break;
                        //Check取得と描画
                        case "oChack":
                            _load_check = _line;
                            _check_shift = "oPass";
                            // Only the fourth line triggers LoadPicMicro, with all four values of
                            // the group. The next group then overwrites the same variables.
                            LoadPicMicro(ref _load_pass, ref _load_thumb, ref _load_index, ref _load_check, ref _load_Combo, ref _oldNameOrNot);
                            break;
                    }

                }
            }

            sr.Close();



            //@Passからプリセット候補取得
            string _passListPath = _currentDir + "\\MM\\SamP\\" + LoadPresetList.Text + "\\@Pass.txt";
            // @Pass.txt is created empty when missing, so the reader below can open it. An empty
            // file leaves _tFpassT with no items.
            if (File.Exists(_passListPath) == false)
            {
                StreamWriter sw = new StreamWriter(_passListPath);
                sw.Close();
            }

            StreamReader _sr1 = new System.IO.StreamReader(_passListPath, System.Text.Encoding.GetEncoding("shift_jis"));
            _line = "";
            while ((_line = _sr1.ReadLine()) != null)
            {
                _tFpassT.Items.Add(_line);
            }
            _sr1.Close();

            _tFpassT.SelectedIndex = 0;
            // The same entries are appended to the window-wide LoadingPassList_Combo. That combo
            // is not cleared here, so each loaded preset adds its entries after those of earlier
            // loads.
            var CM1_s = _tFpassT.Items.Cast<string>().ToArray();
            foreach (string _load_CBComboItemPass in CM1_s)
            {
                LoadingPassList_Combo.Items.Add(_load_CBComboItemPass);
            }
            LoadingPassList_Combo.SelectedIndex = 0;

            ///////////////////////////////////////////////////////////////検索リストの中身取得作業
            //@SortからLP名候補取得
            string _sortListPath = _currentDir + "\\MM\\SamP\\" + LoadPresetList.Text + "\\@Sort.txt";

            // @Sort.txt follows the same pattern: it is created empty when missing, then each line
            // becomes an item of _sortCombo, and the first one is selected.
            if (File.Exists(_sortListPath) == false)
            {
                StreamWriter sw = new StreamWriter(_sortListPath);
                sw.Close();
            }

            StreamReader _sr0 = new System.IO.StreamReader(_sortListPath, System.Text.Encoding.GetEncoding("shift_jis"));
            string _line00 = "";
            while ((_line00 = _sr0.ReadLine()) != null)
            {
                _sortCombo.Items.Add(_line00);
            }
            _sr0.Close();

            _sortCombo.SelectedIndex = 0;








            ///ローカルプリ特化型変数処理
            OptimizationLocalPreset_Light();

            //ローカルプリ軽型重処理 focuse処理激重
            OptimizationLocalPreset_Heavery();

            //削除実行用リレートアドレス計算
            string _addRouteOF = _deepFolder.Text;
  
            _addRouteOF = Regex.Replace(_addRouteOF, @"(^\S*)", "");
            _addRouteOF = Regex.Replace(_addRouteOF, @"(^\s*)", "");
            _addRouteOF = Regex.Replace(_addRouteOF, @"(^\S*)", "");
            _addRouteOF = Regex.Replace(_addRouteOF, @"(^\s*)", "");


            // The route text is space-joined. For example, preset P1, first token 標準レイアウト and
            // remainder "c d" give " P1 標準レイアウト c d". It replaces ReturnOrigin_LayoutStorage_Txt
            // when PicThumb_NotOrEnos_ListBox holds at most one item, and is appended otherwise,
            // so entries build up in load order.
            string _addRouteOF_2 = " " + _plText.Text + " " + _onlyOrAll + " " + _addRouteOF;
            string _string00 = ReturnOrigin_LayoutStorage_Txt.Text;
            if (PicThumb_NotOrEnos_ListBox.Items.Count <= 1)
            {      
                ReturnOrigin_LayoutStorage_Txt.Text = _addRouteOF_2;
            }
            else
            {
                ReturnOrigin_LayoutStorage_Txt.Text = _string00 + _addRouteOF_2;
            }


            string _name = LoadPresetList.Text + "____l_Grid_l____";
            var _tmpWrap = (WrapPanel)PresetGroup_Wrap.FindName(_name);
            string _label = LoadPresetList.Text + "____l_Label_l____";
            Label _SummeryLabel = (Label)_tmpWrap.FindName(_label);


            //プリセットグループの再描画
            Regex _headRegex = new Regex(@"(^\S*)", RegexOptions.IgnoreCase);
            // The label is rebuilt from its first and last non-space runs with the item count
            // between them. For example, content "P1 a b X" with _tpText "12" becomes "P1  読込済  12
            // Items  X", shown in red.
            Match _labelHead = _headRegex.Match(_SummeryLabel.Content + "");
            Regex _tailRegex = new Regex(@"(\S*$)", RegexOptions.IgnoreCase);
            Match _labelTail = _tailRegex.Match(_SummeryLabel.Content + "");
            _SummeryLabel.Content = _labelHead + "  読込済  " + _tpText.Text + "  Items  " + _labelTail;
            _SummeryLabel.Foreground = System.Windows.Media.Brushes.Red;



            //プリセットグループ読込数Label記入
            int _Naddition = PicThumb_NotOrEnos_ListBox.Items.Count;
            string _AllItemsSubLabel_1 = LoadPresetList.Text + "____l_Label_l____";
            // A label with the same name is resolved through the new panel's namescope, and its
            // third whitespace-separated token is read as the preset's item count. In the format
            // written just above, that token is the _tpText value: "P1  読込済  12  Items  X" yields
            // 12, provided the head contains no spaces. A non-numeric token makes int.Parse throw.
            Label _NowPresetLoadLabel_1 = (Label)Grid.FindName(_AllItemsSubLabel_1);
            string sa = _NowPresetLoadLabel_1.Content + "";
            sa = Regex.Replace(sa, @"(^\S*)", "");
            sa = Regex.Replace(sa, @"(^\s*)", "");
            sa = Regex.Replace(sa, @"(^\S*)", "");
            sa = Regex.Replace(sa, @"(^\s*)", "");
            Regex _firstTokenRegex = new Regex(@"(^\S*)", RegexOptions.IgnoreCase);
            Match _presetCountMatch = _firstTokenRegex.Match(sa);
            sa = _presetCountMatch + "";
            int _presetItemCount = int.Parse(sa);

            // TotalLoadItemsAllCount follows the format written below, "Total  N  group  F
            // Items". Dropping three tokens and taking the next one therefore gives the running
            // item total F. The label must already hold a number there before the first load, or
            // int.Parse throws.
            string sa_t = TotalLoadItemsAllCount.Content + "";
            sa_t = Regex.Replace(sa_t, @"(^\S*)", "");
            sa_t = Regex.Replace(sa_t, @"(^\s*)", "");
            sa_t = Regex.Replace(sa_t, @"(^\S*)", "");
            sa_t = Regex.Replace(sa_t, @"(^\s*)", "");
            sa_t = Regex.Replace(sa_t, @"(^\S*)", "");
            sa_t = Regex.Replace(sa_t, @"(^\s*)", "");
            Match _totalCountMatch = _firstTokenRegex.Match(sa_t);
            sa_t = _totalCountMatch + "";
            int _totalItemCount = int.Parse(sa_t);


            // The item total accumulates across loads, while the group count is the current number
            // of entries in PicThumb_NotOrEnos_ListBox. For example, "Total  2  group  30  Items"
            // plus a preset count of 12 gives Final 42.
            int Final = _presetItemCount + _totalItemCount;
            TotalLoadItemsAllCount.Content = "Total  " + _Naddition + "  group  " + Final + "  Items";

            //プリセットグループの検索ボタンに全表示を書き込み
            _sortShowBtn.Content = "全表示" + _tpText.Text + "/" + _tpText.Text;

           


            /////描画完了後に一括プリセット変更コンボボックスの設定を行う
            List<string> _groupNames = new List<string>();
            // Edit_ManyLPpreset_Select is cleared and rebuilt from PicThumb_NotOrEnos_ListBox in
            // reverse order, so the last entry of that list comes first and is the one selected.
            // For example, A, B, C becomes C, B, A with C selected.
            Edit_ManyLPpreset_Select.Items.Clear();
           
            var CM1_aa = PicThumb_NotOrEnos_ListBox.Items.Cast<string>().ToArray();
            foreach (string _groupName in CM1_aa)
            {
                _groupNames.Add(_groupName);
            }


            _groupNames.Reverse();
            foreach (var _Input in _groupNames)
            {
                Edit_ManyLPpreset_Select.Items.Add(_Input);
            }
            Edit_ManyLPpreset_Select.SelectedIndex = 0;

        }

    }
}
