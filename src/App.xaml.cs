using System.Windows;

using Microsoft.VisualBasic;
using System.Threading;//短縮処理高速化 Thread.Sleep(x)::x/1000秒 スレッド使う時に　名称を　using に入れる
using System.Diagnostics;//処理高速化 Stopwatch 構文：Stopwatch st = Stopwatch.StartNew();
using System.Windows.Controls;
using System.IO;//ファイル操作に使う

using System.Windows.Interop;

using System.Windows.Media.Animation;//左右スワイプ　Storyboard使用


using System.Windows.Shell;
namespace Pix_Lunch
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
    }
}
