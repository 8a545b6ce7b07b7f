/*
 * Lets a user choose which candle patterns a robot trades by moving pattern names between two
 * lists: the available names in LbxPatterns and the chosen ones in LbxTorgPatterns. LoadRobotParam
 * fills both lists from the robot's StringParams parameter and the shared pattern library. The add
 * and delete buttons and double-clicks move one name or all names across, and SaveRobotParam
 * writes the chosen list back in its current order. Clicking a name draws a sketch of that pattern
 * on CanvasDraw: random black bars, with the pattern's candles repositioned and recoloured around
 * a horizontal level line. The constructor taking a bool also subscribes to the library's add,
 * remove and rename events so that both lists follow library edits.
 */
using ModulLevelCandle.Models;
using ModulSolution.Logic;
using ModulSolution.Model.Interface;
using DralaTec.Config;
using DralaTec.Model;
using BelbeNor.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using ModulSolution;
using Adapter.Config;
using ModulLevelCandle.Data;
using System.Windows.Shapes;
using Resources;

namespace ModulLevelCandle.UserControls
{
    public partial class UcRobotParamPatternList : UserControl, IUcForModuls
    {
        /// <summary>
        /// Holds the library collection from StataticDataPattern; the methods below read
        /// StaticPatternList directly rather than through this field.
        /// </summary>
        private ObservableCollection<PatternModel> _partLib;
        /// <summary>
        /// Names available to add, bound to LbxPatterns; the move methods take a name out of one
        /// list as they put it into the other.
        /// </summary>
        private readonly ObservableCollection<string> _patterns;
        /// <summary>
        /// Chosen names, bound to LbxTorgPatterns; their order here is the order SaveRobotParam
        /// stores.
        /// </summary>
        private readonly ObservableCollection<string> _torgPatterns;
        /// <summary>
        /// Supplies the random heights of the background bars in CreateBar, so each redraw of a
        /// pattern shows different surrounding bars.
        /// </summary>
        private Random RandomizerForNewTest;



        public UcRobotParamPatternList()
        {
            InitializeComponent();
            this.Tag = "Ustanovite_parametri_robota_ili_cikla_robota";
            _partLib = StataticDataPattern.StaticPatternList;
            // ItemsSource is bound to the same collection the code edits, so ObservableCollection
            // change notifications make every Add, Remove and Insert show up in the list box at
            // once.
            LbxPatterns.ItemsSource = _patterns = new ObservableCollection<string>();
            LbxTorgPatterns.ItemsSource = _torgPatterns = new ObservableCollection<string>();

            RandomizerForNewTest = new Random();
        }


        public UcRobotParamPatternList(bool test)
        {
            InitializeComponent();
            this.Tag = "Ustanovite_parametri_robota_ili_cikla_robota";
            _partLib = StataticDataPattern.StaticPatternList;
            LbxPatterns.ItemsSource = _patterns = new ObservableCollection<string>();
            LbxTorgPatterns.ItemsSource = _torgPatterns = new ObservableCollection<string>();
            RandomizerForNewTest = new Random();

            // These static events tie this instance to library edits: a new library name goes to
            // the available list, a removed one leaves both lists, and a renamed one is replaced
            // in place.
            StataticDataPattern.OnAddPatterns += ((a) => AddPatternAction(a));
            StataticDataPattern.OnRemovePatterns += ((a) => RemovePatternAction(a));
            StataticDataPattern.OnChangeNamePatterns += ((a, n) => ChangeNamePatternsAction(a,n) );

        }

        /// <summary>
        /// Fills the right list from the saved pattern list parameter (the strategy's StringParams) and the left list with every
        /// library name not already chosen; with nothing saved it falls back to the full library
        /// list.
        /// </summary>
        public void LoadRobotParam(BaseRobotModel robot, UserModulLogic userLogic = null, bool isTest = false)
        {
            // Both lists are cleared first, so reloading the control for another robot does not
            // keep the previous robot's names.
            _torgPatterns.Clear();
            _patterns.Clear();
            // Only the parameter whose NameVariable equals StringParams is read; if there is no
            // such parameter, both lists stay empty.
            foreach (var item in robot.ParamOptimizationsRobot)
                if (item.NameVariable == nameof(CandlePatternTrading.CandlePatternStrategy.StringParams))
                {
                    // With an empty saved list, the else branch fills the available list through
                    // UpdatePatternList, which acts here because both lists were just cleared.
                    if (item.ListString.Count > 0)
                    {
                        foreach (var pattern in item.ListString)
                        {
                            if (String.IsNullOrEmpty(pattern))
                                continue;
                            _torgPatterns.Add(pattern);
                        }

                        // Puts every library name that is not already chosen into the available
                        // list, matching by exact string. Unlike UpdatePatternList, this pass does
                        // not check DontShowInPatternsRobot. Example: library A, B, C with B saved
                        // gives available A, C and chosen B.
                        foreach (var listItem in ModulLevelCandle.Data.StataticDataPattern.StaticPatternList)
                        {
                            bool notContaindArchPatern = true;
                            foreach (var paramTorgPattern in _torgPatterns)
                                if (listItem.NamePattern == paramTorgPattern)
                                {
                                    notContaindArchPatern = false;
                                    break;
                                }
                            if ((String.IsNullOrEmpty(listItem.NamePattern) == false) && notContaindArchPatern)
                                _patterns.Add(listItem.NamePattern);

                        }
                    }
                    else
                        UpdatePatternList();
                }
        }

        #region вывод элементов
        /// <summary>
        /// Empty body; the symbol passed in is ignored.
        /// </summary>
        public void UpdateSymbolTest(ISymbolDetailModel symbolDetail)
        {
        }

        /// <summary>
        /// Replaces the saved list with the right list's current order; only the parameter named
        /// StringParams is touched.
        /// </summary>
        public void SaveRobotParam(BaseRobotModel robot)
        {
            foreach (var item in robot.ParamOptimizationsRobot)
                if (item.NameVariable == nameof(CandlePatternTrading.CandlePatternStrategy.StringParams))
                {
                    // Clearing first makes the save replace the saved list rather than append to
                    // it. Saving an empty chosen list stores an empty list, which LoadRobotParam
                    // later treats as a signal to fill from the library.
                    item.ListString.Clear();
                    foreach (var pattern in _torgPatterns)
                    {
                        item.ListString.Add(pattern);
                    }
                }
        }
        #endregion

        #region заполнение пропущенных элементов в листе
        private void UpdatePatternList()
        {
            // Refills only when both lists are empty, so it never duplicates names already shown;
            // entries flagged DontShowInPatternsRobot and entries with empty names are left out.
            if (_patterns.Count == 0 && _torgPatterns.Count == 0)
                foreach (var item in ModulLevelCandle.Data.StataticDataPattern.StaticPatternList)
                    if (item.DontShowInPatternsRobot == false && String.IsNullOrEmpty(item.NamePattern) == false)
                        _patterns.Add(item.NamePattern);
        }

   
        #endregion

        private void AddPatternAction(string a)
        {
            // UpdatePatternList runs first; the Contains checks after it stop the new name from
            // appearing twice if the refill has already added it.
            UpdatePatternList();

            if (_patterns.Contains(a) == false && _torgPatterns.Contains(a) == false)
                _patterns.Add(a);
        }

        private void ChangeNamePatternsAction(string oldStrint, string newString)
        {
            int indPATERNS = 0;
            int indTORG = 0;
            // In each list, the first entry equal to oldStrint is removed and newString is
            // inserted at the same index, so the entry keeps its position. Example: available [A,
            // B, C], renaming B to X, gives [A, X, C].
            if (_patterns.Contains(oldStrint))
            {
                while (indPATERNS < _patterns.Count)
                {
                    if (_patterns[indPATERNS]==oldStrint)
                    {
                        _patterns.Remove(oldStrint);
                        _patterns.Insert(indPATERNS, newString);
                        break;
                    }
                    indPATERNS++;
                }
            }

            if (_torgPatterns.Contains(oldStrint))
            {
                while (indTORG < _torgPatterns.Count)
                {
                    if (_torgPatterns[indTORG] == oldStrint)
                    {
                        _torgPatterns.Remove(oldStrint);
                        _torgPatterns.Insert(indTORG, newString);
                        break;
                    }
                    indTORG++;
                }
            }
        }

       

        private void RemovePatternAction(string a)
        {
            // Removes the first matching entry from each list; Collection.Remove returns false and
            // changes nothing when the name is absent.
            _patterns.Remove(a);
            _torgPatterns.Remove(a);
        }

        private void ButtonAdd_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            AddPattern();
        }

        private void LbxPatterns_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            AddPattern();
        }

        private void AddPattern()
        {
            // Moves a name only when exactly one item is selected; SelectedIndex is then the
            // position in _patterns because the list box is bound to it. The moved name goes to
            // the end of the chosen list.
            if (LbxPatterns.SelectedItems.Count == 1)
            {
                int selectIndex = LbxPatterns.SelectedIndex;
                _torgPatterns.Add(_patterns[selectIndex]);
                _patterns.RemoveAt(selectIndex);
            }
            UpdatePatternList();
        }

        private void LbxTorgPatterns_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DelPattern();
        }

        private void ButtonDel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            DelPattern();
        }

        private void DelPattern()
        {
            // Mirrors AddPattern: the name goes to the end of the available list, not back to its
            // earlier position.
            if (LbxTorgPatterns.SelectedItems.Count == 1)
            {
                int selectIndex = LbxTorgPatterns.SelectedIndex;
                _patterns.Add(_torgPatterns[selectIndex]);
                _torgPatterns.RemoveAt(selectIndex);
            }
            UpdatePatternList();
        }

        private void BtnAddAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Copies all names in their current order. The source is cleared only after the loop,
            // because changing an ObservableCollection during foreach throws.
            foreach (var item in _patterns)
            {
                _torgPatterns.Add(item);
            }
            _patterns.Clear();
            UpdatePatternList();
        }

        private void BtnDellAll_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Same as BtnAddAll_Click in the other direction: all chosen names are appended to the
            // available list, then the chosen list is cleared.
            foreach (var item in _torgPatterns)
            {
                _patterns.Add(item);
            }
            _torgPatterns.Clear();
            UpdatePatternList();
        }

        private void LbxPatterns_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void LbxTorgPatterns_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Drawing hangs on MouseUp rather than SelectionChanged (whose handlers are empty), so
        /// clicking a name that is already selected also redraws it.
        /// </summary>
        private void LbxPatterns_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ShowPattern(sender);
        }
        private void LbxTorgPatterns_MouseUp(object sender, MouseButtonEventArgs e)
        {
            ShowPattern( sender);
        }

        private void ShowPattern( object sender)
        {
            // Serves both lists because sender is the list box that was clicked; nothing is drawn
            // unless exactly one item is selected.
            ListBox received = sender as ListBox;

            if (received == null || received.SelectedItems.Count != 1)
                return;

            // The first library entry whose name matches the clicked text is drawn; with no match,
            // the default-constructed PatternModel is passed on.
            PatternModel selectedPattern=new PatternModel();
            foreach (var item in StataticDataPattern.StaticPatternList)
            {
                if (item.NamePattern == received.SelectedItem.ToString())
                {
                    selectedPattern = item;
                    break;
                }
            }
            CreatePattern(selectedPattern);
           
        }

        /// <summary>
        /// Redraws from scratch: 19 background bars, then the pattern's candles reshape bars from
        /// the right end, then the level line at y = 70 and the text labels.
        /// </summary>
        private void CreatePattern(PatternModel pattern)
        {
            List<List<Line>> barsCandle;
            const int lengthStroke = 40;

            CanvasDraw.Children.Clear();
            barsCandle = new List<List<Line>>();

            // pip 1..19 gives bar x positions 10, 20, ..., 190; 70 is the y of the level line
            // drawn below.
            for (int pip = 1; pip < 20; pip++)
            {
                barsCandle.Add(CreateBar(pip*10, 70));
            }

            // Candles are placed from the last entry backwards, starting at the rightmost bar
            // (index 18). Each candle takes the previous bar, and a positive DistanceFromCandle
            // skips two more, leaving a gap. Example with three candles where only the middle one
            // has a distance: the last goes to bar 18, the middle to 15 and the first to 14.
            int indexBar = barsCandle.Count;
            for (int indexCandle = pattern.CandlePatternModelsList.Count - 1; indexCandle >= 0; indexCandle--)
            {
                var itemCandle = pattern.CandlePatternModelsList[indexCandle];
                indexBar--;
                if (itemCandle.DistanceFromCandle > 0)
                    indexBar -= 2;
                // Stops when the bars run out, so candles beyond the available slots are not
                // drawn.
                if (indexBar < 0)
                    break;

                var bar = barsCandle[indexBar];

                // TypePrice places the bar against the level at y = 70, with canvas y growing
                // downward. High puts the body's top on the level, so the bar hangs below it. Low
                // puts the body's bottom on the level. Close puts the right tick (bar[2]) on the
                // level, and Open puts the left tick (bar[1]) on it.
                if (itemCandle.TypePrice == CandleSettings.TypeCandlePriceHigh)
                {
                    bar[0].Y1 = 70;
                    bar[0].Y2 = 70 + lengthStroke;
                    bar[1].Y1 = 80;
                    bar[1].Y2 = 80;
                    bar[2].Y1 = 100;
                    bar[2].Y2 = 100;
                }
                if (itemCandle.TypePrice == CandleSettings.TypeCandlePriceLow)
                {
                    bar[0].Y1 = 70 - lengthStroke;
                    bar[0].Y2 = 70;
                    bar[1].Y1 = 70 - lengthStroke + 10;
                    bar[1].Y2 = 70 - lengthStroke + 10;
                    bar[2].Y1 = 70 - lengthStroke + 30;
                    bar[2].Y2 = 70 - lengthStroke + 30;
                }
                if (itemCandle.TypePrice == CandleSettings.TypeCandlePriceClose)
                {
                    bar[0].Y1 = 40;
                    bar[0].Y2 = 80;
                    bar[1].Y1 = 50;
                    bar[1].Y2 = 50;
                    bar[2].Y1 = 70;
                    bar[2].Y2 = 70;
                }
                if (itemCandle.TypePrice == CandleSettings.TypeCandlePriceOpen)
                {
                    bar[0].Y1 = 60;
                    bar[0].Y2 = 100;
                    bar[1].Y1 = 70;
                    bar[1].Y2 = 70;
                    bar[2].Y1 = 90;
                    bar[2].Y2 = 90;
                }

                // Pattern bars are green by default; a DivationFromLevel equal to SecondKey,
                // ThirdKey or FourthKey, compared as strings, switches them to blue, red or
                // magenta.
                bar[0].Stroke = Brushes.LawnGreen;
                bar[1].Stroke = Brushes.LawnGreen;
                bar[2].Stroke = Brushes.LawnGreen;

                if ((string)itemCandle.DivationFromLevel == (string)ResourceKeys.SecondKey)
                {
                    bar[0].Stroke = Brushes.DeepSkyBlue;
                    bar[1].Stroke = Brushes.DeepSkyBlue;
                    bar[2].Stroke = Brushes.DeepSkyBlue;
                }
                if ((string)itemCandle.DivationFromLevel == (string)ResourceKeys.ThirdKey)
                {
                    bar[0].Stroke = Brushes.OrangeRed;
                    bar[1].Stroke = Brushes.OrangeRed;
                    bar[2].Stroke = Brushes.OrangeRed;
                }
                if ((string)itemCandle.DivationFromLevel == (string)ResourceKeys.FourthKey)
                {
                    bar[0].Stroke = Brushes.Magenta;
                    bar[1].Stroke = Brushes.Magenta;
                    bar[2].Stroke = Brushes.Magenta;
                }

                TextBlock textNumberCandle = new TextBlock();
                // The candle number is drawn at the top of the canvas, about 3 units left of the
                // bar's x.
                textNumberCandle.Margin = new Thickness() { Left = bar[0].X1 - 3, Top = 5 };
                textNumberCandle.Text = itemCandle.NumberCandle.ToString();
                CanvasDraw.Children.Add(textNumberCandle);
            }

            // All bars, both pattern and background, are added in one pass after the loop, so they
            // follow the number labels in Children.
            foreach (var bar in barsCandle)
            {
                foreach (var line in bar)
                {
                    CanvasDraw.Children.Add(line);
                }
            }

            // The level line spans x 0 to 200, covering every bar position from 10 to 190.
            Line divisionLine = new Line();
            divisionLine.X1 = 0;
            divisionLine.X2 = 200;
            divisionLine.Y1 = 70;
            divisionLine.Y2 = 70;
            divisionLine.Stroke = Brushes.Blue;
            divisionLine.StrokeThickness = 2;

            TextBlock textLevel = new TextBlock();
            textLevel.Margin = new Thickness() { Left = 205, Top = 60 };
            textLevel.Text = "LevelText";
            CanvasDraw.Children.Add(divisionLine);
            CanvasDraw.Children.Add(textLevel);

            // The "enter" label goes above the level (top 35) for TypeTorgLong, below it (top 85)
            // for any other non-null value, and is omitted when TypeTorg is null.
            if (pattern.TypeTorg != null)
            {
                if (pattern.TypeTorg== Adapter.Config.ConfigTermins.TypeTorgLong)
                {
                    TextBlock textEnter = new TextBlock();
                    textEnter.Margin = new Thickness(){Left = 205, Top = 35 };
                    textEnter.Text = "enter";
                    CanvasDraw.Children.Add(textEnter);
                }
                else
                {
                    TextBlock textEnter = new TextBlock();
                    textEnter.Margin = new Thickness() { Left = 205, Top = 85 };
                    textEnter.Text = "enter";
                    CanvasDraw.Children.Add(textEnter);
                }
            }

            TxbxFullDescription.Text = pattern.FullDescription;
        }

        /// <summary>
        /// Builds one bar as three black lines in a fixed order that CreatePattern relies on: index
        /// 0 is a vertical body 40 high, index 1 a left tick 10 below its top, and index 2 a right
        /// tick 30 below its top. Random.Next excludes its upper bound, so with yLevel 70 the top
        /// is 40..69 and the bottom 80..109, and every background bar crosses the level line.
        /// </summary>
        public List<Line> CreateBar(int x, int yLevel)
        {
            List<Line> priceLines = new List<Line>();
            const int lengthStroke = 40;
            var y = RandomizerForNewTest.Next(lengthStroke, yLevel);
            var barMain = new Line
            {
                X1 = x,
                X2 = x,
                Y1 = y,
                Y2 = y + lengthStroke,
            };

            barMain.Stroke = Brushes.Black;
            barMain.StrokeThickness = 2;
            priceLines.Add(barMain);

            var priceOpen = new Line
            {
                X1 = x - 3,
                X2 = x,
                Y1 = y + 10,
                Y2 = y + 10,
            };
            priceOpen.Stroke = Brushes.Black;
            priceOpen.StrokeThickness = 2;
            priceLines.Add(priceOpen);

            var priceClose = new Line
            {
                X1 = x,
                X2 = x + 3,
                Y1 = y + 30,
                Y2 = y + 30,
            };
            priceClose.Stroke = Brushes.Black;
            priceClose.StrokeThickness = 2;
            priceLines.Add(priceClose);

            return priceLines;
        }
    }
}
