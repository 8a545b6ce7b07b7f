/*
 * A WPF dialog edits one candle pattern: its name, TypeTorg value, analysis depth, descriptions,
 * robot-visibility flag and an ordered list of candle rows, each row a UcPartPattern control
 * stacked in StpnPartPattern. The constructor copies the model into the controls, the add and
 * remove handlers keep the rows numbered from the bottom up, and DrawGrafik sketches the rows onto
 * CanvasDraw as a strip of bars. Save validates the inputs first, then raises the rename and
 * visibility events through StataticDataPattern and writes the controls back into the same
 * PatternModel object the caller passed in. Cancel closes without writing anything to that object.
 */
#pragma warning disable 1591

namespace ModulLevelCandle.View {
    
    
    /// <summary>
    /// AddNewPattern
    /// </summary>
    public partial class AddNewPattern : System.Windows.Window {
        /// <summary>
        /// The model being edited; BtnSave_Click writes into this same instance, so the caller sees
        /// the changes through its own reference, and no other method here changes it.
        /// </summary>
        private ModulLevelCandle.Models.PatternModel _pattern;
        
        /// <summary>
        /// Read only by BtnSave_Click, to check the typed name against the other patterns.
        /// </summary>
        private ModulLevelCandle.Data.DataModulLevelCandle _data;
        
        /// <summary>
        /// Created first in the constructor because the DrawGrafik call at its end builds bars
        /// through CreateBar, which reads this field.
        /// </summary>
        private System.Random _random;
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AddNewPattern(ModulLevelCandle.Models.PatternModel pattern, ModulLevelCandle.Data.DataModulLevelCandle data) {
            this._random = new System.Random();
            // Owner and startup location are set before the XAML loads, so the dialog is centred
            // over the application's main window when shown.
            PrepareWindow(this);
            this.InitializeComponent();
            this._data = data;
            this._pattern = pattern;
            this.CmbxTypeTorg.ItemsSource = new System.Collections.Generic.List<string>() {Adapter.Config.ConfigTermins.TypeTorgLong, Adapter.Config.ConfigTermins.TypeTorgShort};
            // Index 0 is the fallback: for a new pattern with no TypeTorg the first entry stays
            // selected, otherwise the stored value replaces it.
            this.CmbxTypeTorg.SelectedIndex = 0;
            if (!string.IsNullOrEmpty(_pattern.TypeTorg)) {
                this.CmbxTypeTorg.SelectedItem = _pattern.TypeTorg;
            }
            this.TxbxNamePattern.Text = _pattern.NamePattern;
            // Rows are appended in list order, which matches the top-to-bottom order BtnSave_Click
            // stores them in, so saving and reopening keeps the panel layout.
            foreach (ModulLevelCandle.Models.CandlePatternModel item in _pattern.CandlePatternModelsList) {
                ModulLevelCandle.UserControls.UcPartPattern pattern_ = new ModulLevelCandle.UserControls.UcPartPattern();
                pattern_.OnCloseCandlePattrn += this.RemovePartPattern;
                // The row numbered 1 gets the same first-candle setup that the add and remove
                // handlers give the bottom row.
                if ((item.NumberCandle == 1)) {
                    pattern_.SetEnableFirstControl();
                }
                pattern_.LoadParam(item);
                this.StpnPartPattern.Children.Add(pattern_);
            }
            this.TxbxDeepDaysAnalize.Text = _pattern.DeepDaysAnalize.ToString();
            this.TxbxShortDescription.Text = _pattern.ShortDescription;
            this.TxbxFullDescription.Text = _pattern.FullDescription;
            this.ChbxDontShowInPatternsRobot.IsChecked = _pattern.DontShowInPatternsRobot;
            // The preview is drawn once here; afterwards only the refresh button redraws it, so
            // edits to rows do not show until it is pressed.
            this.DrawGrafik();
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ButtonAddRow_Click(object sender, System.Windows.RoutedEventArgs e) {
            ModulLevelCandle.UserControls.UcPartPattern userControl;
            userControl = new ModulLevelCandle.UserControls.UcPartPattern();
            userControl.OnCloseCandlePattrn += this.RemovePartPattern;
            // An empty panel gets candle 1 at the end; every later row takes the next number and
            // goes on top, so numbers run downward, for example rows 3, 2, 1 with a new row 4
            // inserted above row 3.
            if ((StpnPartPattern.Children.Count == 0)) {
                userControl.TxbxNumberCandle.Text = "1";
                userControl.SetEnableFirstControl();
                this.StpnPartPattern.Children.Add(userControl);
                return;
            }
            userControl.TxbxNumberCandle.Text = ((StpnPartPattern.Children.Count + 1).ToString());
            this.StpnPartPattern.Children.Insert(0, userControl);
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RemovePartPattern(ModulLevelCandle.UserControls.UcPartPattern userControl) {
            ModulLevelCandle.UserControls.UcPartPattern uc;
            // After removal each remaining row is renumbered as Count minus its index, so the
            // bottom row becomes 1: with rows 4, 3, 2, 1 and row 3 removed, indices 0, 1, 2 become
            // 3, 2, 1.
            this.StpnPartPattern.Children.Remove(userControl);
            int i = 0;
            while ((i < this.StpnPartPattern.Children.Count)) {
                uc = (this.StpnPartPattern.Children[i] as ModulLevelCandle.UserControls.UcPartPattern);
                if ((uc != null)) {
                    uc.TxbxNumberCandle.Text = ((this.StpnPartPattern.Children.Count - i).ToString());
                    if (((this.StpnPartPattern.Children.Count - i) 
                                == 1)) {
                        // The new bottom row gets the first-candle setup and its deviation reset
                        // to FirstKey, since it may have been a later candle before the removal.
                        uc.SetEnableFirstControl();
                        uc.CmbxTypeDevation.SelectedItem = global::Resources.ResourceKeys.FirstKey;
                    }
                }
                i = (i + 1);
            }
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void BtnCancel_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Closing without setting DialogResult makes ShowDialog return false, and no control
            // values are copied into the model.
            this.Close();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void BtnRefreshGrafik_Click(object sender, System.Windows.RoutedEventArgs e) {
            // Redraws from the current rows; the unmarked bars get new random heights each time.
            this.DrawGrafik();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void BtnSave_Click(object sender, System.Windows.RoutedEventArgs e) {
            // All three checks run before anything is written or raised, so a rejected save leaves
            // the model and the listeners untouched.
            if (string.IsNullOrEmpty(this.TxbxNamePattern.Text)) {
                new ClassControlsAndStyle.Dialogs.DialogMessage("Центры тяжести валидации не должны содержать пробелов", "Ошибка");
                return;
            }
            foreach (ModulLevelCandle.Models.PatternModel item in _data.PatternModelsList) {
                // The second condition lets an existing pattern keep its own name; a clash with
                // any other pattern's name is refused.
                if ((item.NamePattern == this.TxbxNamePattern.Text) && (item.NamePattern != _pattern.NamePattern)) {
                    new ClassControlsAndStyle.Dialogs.DialogMessage("Эти центры тяжести уже имеются. Укажите другое имя.", "Ошибка");
                    return;
                }
            }
            int deepDaysAnalize;
            if (!int.TryParse(this.TxbxDeepDaysAnalize.Text, out deepDaysAnalize)) {
                new ClassControlsAndStyle.Dialogs.DialogMessage("Укажите глубину анализа целым числом.", "Ошибка");
                return;
            }
            // The rename is announced with the old and new names before NamePattern changes; a new
            // pattern, whose name is empty, announces nothing.
            if (!string.IsNullOrEmpty(_pattern.NamePattern) && (_pattern.NamePattern != this.TxbxNamePattern.Text)) {
                ModulLevelCandle.Data.StataticDataPattern.Raise_ChangeNamePatterns(_pattern.NamePattern, this.TxbxNamePattern.Text);
            }
            _pattern.TypeTorg = this.CmbxTypeTorg.SelectedItem.ToString();
            // The candle list is rebuilt from scratch in panel order, top row first, so rows
            // removed in the dialog drop out of the model.
            _pattern.CandlePatternModelsList.Clear();
            foreach (object item in this.StpnPartPattern.Children) {
                ModulLevelCandle.Models.CandlePatternModel newPartPattern = new ModulLevelCandle.Models.CandlePatternModel();
                ModulLevelCandle.UserControls.UcPartPattern partPattern = (item as ModulLevelCandle.UserControls.UcPartPattern);
                if ((partPattern != null)) {
                    partPattern.SaveParam(newPartPattern);
                    _pattern.CandlePatternModelsList.Add(newPartPattern);
                }
            }
            // The depth text was parsed above, before any field or the rename event was applied.
            _pattern.DeepDaysAnalize = deepDaysAnalize;
            _pattern.ShortDescription = this.TxbxShortDescription.Text;
            _pattern.FullDescription = this.TxbxFullDescription.Text;
            // IsChecked is a nullable bool; Convert.ToBoolean turns its null (indeterminate) state
            // into false.
            bool dontShowInPatternsRobot = System.Convert.ToBoolean(this.ChbxDontShowInPatternsRobot.IsChecked);
            // A new pattern, which has an empty name, raises no visibility event. For an existing
            // one, checking "don't show" takes it off the robots and unchecking lists it again,
            // both under the new name.
            if (!string.IsNullOrEmpty(_pattern.NamePattern) && (_pattern.DontShowInPatternsRobot != dontShowInPatternsRobot)) {
                if (dontShowInPatternsRobot) {
                    ModulLevelCandle.Data.StataticDataPattern.Raise_RemovePatterns(this.TxbxNamePattern.Text);
                }
                else {
                    ModulLevelCandle.Data.StataticDataPattern.Raise_AddPatterns(this.TxbxNamePattern.Text);
                }
            }
            // Name and flag are written last because the checks above compare against their old
            // values.
            _pattern.NamePattern = this.TxbxNamePattern.Text;
            _pattern.DontShowInPatternsRobot = dontShowInPatternsRobot;
            // Setting DialogResult to true closes a window opened with ShowDialog and makes that
            // call return true; WPF throws if the window was opened with Show.
            this.DialogResult = true;
            this.Close();
        }
        
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawGrafik() {
            // Each call starts from an empty canvas and nineteen fresh random bars at x = 10, 20,
            // … 190.
            CanvasDraw.Children.Clear();
            System.Collections.Generic.List<System.Collections.Generic.List<System.Windows.Shapes.Line>> lines = new System.Collections.Generic.List<System.Collections.Generic.List<System.Windows.Shapes.Line>>();
            int i = 1;
            while ((i < 20)) {
                lines.Add(CreateBar((i * 10), 100));
                i++;
            }
            // index starts one past the last bar; rows are read from the bottom of the panel up,
            // so the bottom row lands on the rightmost bar at x = 190 and rows above it move left.
            int index = lines.Count;
            for (int j = (this.StpnPartPattern.Children.Count - 1); (0 <= j); j--) {
                ModulLevelCandle.Models.CandlePatternModel candlePatternModel = new ModulLevelCandle.Models.CandlePatternModel();
                ModulLevelCandle.UserControls.UcPartPattern uc = (this.StpnPartPattern.Children[j] as ModulLevelCandle.UserControls.UcPartPattern);
                if ((uc == null)) {
                    continue;
                }
                // SaveParam fills a throwaway model, so drawing never alters _pattern.
                uc.SaveParam(candlePatternModel);
                index--;
                // A positive distance skips two extra bars as a gap: if candle 1 takes index 18
                // and candle 2 has a distance, candle 2 takes 17 - 2 = 15, at x = 160, leaving two
                // random bars between them.
                if ((candlePatternModel.DistanceFromCandle > 0)) {
                    index = (index - 2);
                }
                // Once the rows need more than the nineteen bars, the remaining rows are not
                // drawn.
                if ((index < 0)) {
                    break;
                }
                // bar[0] is the vertical stroke, bar[1] the left tick and bar[2] the right tick,
                // in CreateBar's order; each price type moves one part onto the reference line at
                // y = 100: High puts the top of the stroke there, Low its bottom, Close the right
                // tick and Open the left tick.
                System.Collections.Generic.List<System.Windows.Shapes.Line> bar = lines[index];
                if ((candlePatternModel.TypePrice == DralaTec.Config.CandleSettings.TypeCandlePriceHigh)) {
                    bar[0].Y1 = 100;
                    bar[0].Y2 = 150;
                    bar[1].Y1 = 110;
                    bar[1].Y2 = 110;
                    bar[2].Y1 = 140;
                    bar[2].Y2 = 140;
                }
                if ((candlePatternModel.TypePrice == DralaTec.Config.CandleSettings.TypeCandlePriceLow)) {
                    bar[0].Y1 = 50;
                    bar[0].Y2 = 100;
                    bar[1].Y1 = 60;
                    bar[1].Y2 = 60;
                    bar[2].Y1 = 90;
                    bar[2].Y2 = 90;
                }
                if ((candlePatternModel.TypePrice == DralaTec.Config.CandleSettings.TypeCandlePriceClose)) {
                    bar[0].Y1 = 60;
                    bar[0].Y2 = 110;
                    bar[1].Y1 = 70;
                    bar[1].Y2 = 70;
                    bar[2].Y1 = 100;
                    bar[2].Y2 = 100;
                }
                if ((candlePatternModel.TypePrice == DralaTec.Config.CandleSettings.TypeCandlePriceOpen)) {
                    bar[0].Y1 = 90;
                    bar[0].Y2 = 140;
                    bar[1].Y1 = 100;
                    bar[1].Y2 = 100;
                    bar[2].Y1 = 130;
                    bar[2].Y2 = 130;
                }
                // Green is the default colour; a deviation equal to SecondKey, ThirdKey or
                // FourthKey switches to blue, orange-red or magenta, and any other value stays
                // green.
                bar[0].Stroke = System.Windows.Media.Brushes.LawnGreen;
                bar[1].Stroke = System.Windows.Media.Brushes.LawnGreen;
                bar[2].Stroke = System.Windows.Media.Brushes.LawnGreen;
                if (((string)candlePatternModel.DivationFromLevel == (string)global::Resources.ResourceKeys.SecondKey)) {
                    bar[0].Stroke = System.Windows.Media.Brushes.DeepSkyBlue;
                    bar[1].Stroke = System.Windows.Media.Brushes.DeepSkyBlue;
                    bar[2].Stroke = System.Windows.Media.Brushes.DeepSkyBlue;
                }
                if (((string)candlePatternModel.DivationFromLevel == (string)global::Resources.ResourceKeys.ThirdKey)) {
                    bar[0].Stroke = System.Windows.Media.Brushes.OrangeRed;
                    bar[1].Stroke = System.Windows.Media.Brushes.OrangeRed;
                    bar[2].Stroke = System.Windows.Media.Brushes.OrangeRed;
                }
                if (((string)candlePatternModel.DivationFromLevel == (string)global::Resources.ResourceKeys.FourthKey)) {
                    bar[0].Stroke = System.Windows.Media.Brushes.Magenta;
                    bar[1].Stroke = System.Windows.Media.Brushes.Magenta;
                    bar[2].Stroke = System.Windows.Media.Brushes.Magenta;
                }
                System.Windows.Controls.TextBlock numberCandle = new System.Windows.Controls.TextBlock();
                // The candle number sits over its bar at y = 35, starting 3 units left of the
                // stroke.
                numberCandle.Margin = new System.Windows.Thickness((bar[0].X1 - 3), 35, 0, 0);
                numberCandle.Text = candlePatternModel.NumberCandle.ToString();
                CanvasDraw.Children.Add(numberCandle);
            }
            // Bars are added after the number labels, so they paint over them where they overlap;
            // bars no row claimed keep their random black placement.
            foreach (System.Collections.Generic.List<System.Windows.Shapes.Line> line in lines) {
                CanvasDraw.Children.Add(line[0]);
                CanvasDraw.Children.Add(line[1]);
                CanvasDraw.Children.Add(line[2]);
            }
            // The horizontal reference line at y = 100 spans all bars and is added after them, so
            // it draws on top.
            System.Windows.Shapes.Line newVerticalLine = new System.Windows.Shapes.Line();
            newVerticalLine.X1 = 0;
            newVerticalLine.X2 = 200;
            newVerticalLine.Y1 = 100;
            newVerticalLine.Y2 = 100;
            newVerticalLine.Stroke = System.Windows.Media.Brushes.Blue;
            newVerticalLine.StrokeThickness = 2;
            System.Windows.Controls.TextBlock currentDay = new System.Windows.Controls.TextBlock();
            currentDay.Margin = new System.Windows.Thickness(205, 90, 0, 0);
            currentDay.Text = "ДТ";
            CanvasDraw.Children.Add(newVerticalLine);
            CanvasDraw.Children.Add(currentDay);
            // With no TypeTorg selected, the label beside the line is left out.
            if ((CmbxTypeTorg.SelectedItem == null)) {
                return;
            }
            // TypeTorgLong puts its label above the line at y = 65; any other selection puts its
            // label below the line at y = 115.
            if ((CmbxTypeTorg.SelectedItem.ToString() == Adapter.Config.ConfigTermins.TypeTorgLong)) {
                System.Windows.Controls.TextBlock longText = new System.Windows.Controls.TextBlock();
                longText.Margin = new System.Windows.Thickness(205, 65, 0, 0);
                longText.Text = "Т";
                CanvasDraw.Children.Add(longText);
                return;
            }
            System.Windows.Controls.TextBlock shortText = new System.Windows.Controls.TextBlock();
            shortText.Margin = new System.Windows.Thickness(205, 115, 0, 0);
            shortText.Text = "Т-0";
            CanvasDraw.Children.Add(shortText);
        }
        
        /// <summary>
        /// Builds one black bar of three lines at horizontal position x with a random top. Next(50,
        /// 100) gives 50 to 99, so the 50-long stroke ends between 100 and 149; the left tick sits
        /// 10 below the top and the right tick 40 below. For x = 30 and a top of 70: stroke 70–120,
        /// left tick at y 80 from x 27 to 30, right tick at y 110 from x 30 to 33.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public System.Collections.Generic.List<System.Windows.Shapes.Line> CreateBar(int x, int yLevel) {
            System.Collections.Generic.List<System.Windows.Shapes.Line> list = new System.Collections.Generic.List<System.Windows.Shapes.Line>();
            int barLength = 50;
            int startY = _random.Next(barLength, 100);
            System.Windows.Shapes.Line verticalLine = new System.Windows.Shapes.Line();
            verticalLine.X1 = x;
            verticalLine.X2 = x;
            verticalLine.Y1 = startY;
            verticalLine.Y2 = (startY + barLength);
            verticalLine.Stroke = System.Windows.Media.Brushes.Black;
            verticalLine.StrokeThickness = 2;
            list.Add(verticalLine);
            System.Windows.Shapes.Line topHorizontalline = new System.Windows.Shapes.Line();
            topHorizontalline.X1 = (x - 3);
            topHorizontalline.X2 = x;
            topHorizontalline.Y1 = (startY + 10);
            topHorizontalline.Y2 = (startY + 10);
            topHorizontalline.Stroke = System.Windows.Media.Brushes.Black;
            topHorizontalline.StrokeThickness = 2;
            list.Add(topHorizontalline);
            System.Windows.Shapes.Line bottomHorizontalline = new System.Windows.Shapes.Line();
            bottomHorizontalline.X1 = x;
            bottomHorizontalline.X2 = (x + 3);
            bottomHorizontalline.Y1 = (startY + 40);
            bottomHorizontalline.Y2 = (startY + 40);
            bottomHorizontalline.Stroke = System.Windows.Media.Brushes.Black;
            bottomHorizontalline.StrokeThickness = 2;
            list.Add(bottomHorizontalline);
            return list;
        }

        /// <summary>
        /// The dialog opens over the terminal's window.
        /// </summary>
        private static void PrepareWindow(System.Windows.Window window) {
            // Application.Current can be null outside a running WPF application; the
            // null-conditional then leaves Owner null.
            window.Owner = System.Windows.Application.Current?.MainWindow;
            window.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
        }
    }
}

#pragma warning restore 1591
