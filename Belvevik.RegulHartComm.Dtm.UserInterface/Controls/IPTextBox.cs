/*
 * A WPF control that edits an IPv4-style address as four separate text fields, taken from its
 * control template, and keeps them in step with the dotted string in IPStringContent. Setting the
 * property splits it and pushes each part into a field. Edits flow back through _saveIpString,
 * which rebuilds the string from the fields with leading zeros removed. Input handlers filter
 * typed characters to digits, move focus forward on a dot, comma or fourth digit, and move back on
 * Backspace in an empty field. Values above 255 are clamped when a field loses focus. The fields
 * are only known after OnApplyTemplate runs, so a value set before that is shown there.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace Belvevik.RegulHartComm.Dtm.UserInterface.Controls
{
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class IPTextBox : ContentControl
    {
        /// <summary>
        /// Names of the four TextBox parts looked up in OnApplyTemplate, ordered left to right; a
        /// part missing from the template, or one that is not a TextBox, leaves its field null.
        /// </summary>
        private const string TEMPLATE_LEFT_TEXT_BOX = "PART_Octet1";
        private const string TEMPLATE_MID_LEFT_TEXT_BOX = "PART_Octet2";
        private const string TEMPLATE_MID_RIGHT_TEXT_BOX = "PART_Octet3";
        private const string TEMPLATE_RIGHT_TEXT_BOX = "PART_Octet4";

        /// <summary>
        /// The template fields, null until OnApplyTemplate; the handlers and _saveIpString treat
        /// them in this order as the four address parts.
        /// </summary>
        private TextBox _templateLeftTextBox;
        private TextBox _templateMidLeftTextBox;
        private TextBox _templateMidRightTextBox;
        private TextBox _templateRightTextBox;

        public string IPStringContent
        {
            get { return (string)GetValue(IPStringContentProperty); }
            set { SetValue(IPStringContentProperty, value); }
        }
        public static readonly DependencyProperty IPStringContentProperty = DependencyProperty.Register(
            "IPStringContent", typeof(string), typeof(IPTextBox), new PropertyMetadata(string.Empty, propertyChangedCallback));

        /// <summary>
        /// Makes the control use the style keyed by its own type, which supplies the template with
        /// the four parts.
        /// </summary>
        static IPTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(IPTextBox),
                new FrameworkPropertyMetadata(typeof(IPTextBox)));
        }

        /// <summary>
        /// Writing a field's Text fires its TextChanged, which may call _saveIpString; that
        /// rebuilds the same string, and because the value is then unchanged this callback is not
        /// raised again, so the round trip stops. With a PropertyChanged binding, typing "01" in
        /// the left field saves "1" as the first part and this callback writes "1" back, stripping
        /// the zero while typing.
        /// </summary>
        private static void propertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IPTextBox ipTextBox = d as IPTextBox;
            if (ipTextBox != null)
            {
                // Any value with fewer than four dot-separated parts, including the empty default
                // and null, shows as 0.0.0.0. Extra parts beyond four are ignored.
                var targetStrings = ((String)e.NewValue ?? string.Empty).Split('.');
                if(targetStrings.Length < 4)
                { targetStrings = new String[]{"0", "0", "0", "0"};}

                // Before the template is applied, the fields are null and nothing is shown;
                // OnApplyTemplate then reads the current value.
                if (ipTextBox.Template != null && ipTextBox._templateLeftTextBox != null)
                {
                    ipTextBox._templateLeftTextBox.Text = targetStrings[0];
                    ipTextBox._templateMidLeftTextBox.Text = targetStrings[1];
                    ipTextBox._templateMidRightTextBox.Text = targetStrings[2];
                    ipTextBox._templateRightTextBox.Text = targetStrings[3];
                }
            }
        }

        /// <summary>
        /// Unlike the callback, a value with fewer than four parts leaves the template's own text
        /// untouched instead of showing zeros. TextChanged is hooked only after the initial Text is
        /// set, so filling the fields here does not write back to IPStringContent.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var stringOfEach = (IPStringContent ?? string.Empty).Split('.');

            _templateLeftTextBox = GetTemplateChild(TEMPLATE_LEFT_TEXT_BOX) as TextBox;
            _templateMidLeftTextBox = GetTemplateChild(TEMPLATE_MID_LEFT_TEXT_BOX) as TextBox;
            _templateMidRightTextBox = GetTemplateChild(TEMPLATE_MID_RIGHT_TEXT_BOX) as TextBox;
            _templateRightTextBox = GetTemplateChild(TEMPLATE_RIGHT_TEXT_BOX) as TextBox;

            if (_templateLeftTextBox != null)
            {
                _templateLeftTextBox.LostFocus += _templateTextBoxLostFocus;
                _templateLeftTextBox.PreviewTextInput += _templateTextBoxPreviewTextInput;
                // Only the left field gets select-on-focus and click-to-focus, and it has no
                // Backspace handler, as no field comes before it.
                _templateLeftTextBox.GotFocus += _templateLeftTextBox_GotFocus;
                _templateLeftTextBox.PreviewMouseDown += _templateLeftTextBox_PreviewMouseDown;
                _templateLeftTextBox.PreviewKeyDown += _templateTextPreviewKeyDown;

                if (stringOfEach.Length >= 4)
                {
                    _templateLeftTextBox.Text = stringOfEach[0];
                }
                _templateLeftTextBox.TextChanged += _templateTextBoxOnTextChanged;
            }

            if (_templateMidLeftTextBox != null)
            {
                _templateMidLeftTextBox.LostFocus += _templateTextBoxLostFocus;
                _templateMidLeftTextBox.PreviewTextInput += _templateTextBoxPreviewTextInput;
                // Both handlers are on PreviewKeyDown and run in the order added, so Backspace
                // handling comes before the space filter.
                _templateMidLeftTextBox.PreviewKeyDown += _textBox_KeyDown;
                _templateMidLeftTextBox.PreviewKeyDown += _templateTextPreviewKeyDown;

                if (stringOfEach.Length >= 4)
                {
                    _templateMidLeftTextBox.Text = stringOfEach[1];
                }
                _templateMidLeftTextBox.TextChanged += _templateTextBoxOnTextChanged;
            }

            if (_templateMidRightTextBox != null)
            {
                _templateMidRightTextBox.LostFocus += _templateTextBoxLostFocus;
                _templateMidRightTextBox.PreviewTextInput += _templateTextBoxPreviewTextInput;
                _templateMidRightTextBox.PreviewKeyDown += _textBox_KeyDown;
                _templateMidRightTextBox.PreviewKeyDown += _templateTextPreviewKeyDown;

                if (stringOfEach.Length >= 4)
                {
                    _templateMidRightTextBox.Text = stringOfEach[2];
                }
                _templateMidRightTextBox.TextChanged += _templateTextBoxOnTextChanged;
            }

            if (_templateRightTextBox != null)
            {
                _templateRightTextBox.LostFocus += _templateTextBoxLostFocus;
                _templateRightTextBox.PreviewTextInput += _templateTextBoxPreviewTextInput;
                _templateRightTextBox.PreviewKeyDown += _textBox_KeyDown;
                _templateRightTextBox.PreviewKeyDown += _templateTextPreviewKeyDown;

                if (stringOfEach.Length >= 4)
                {
                    _templateRightTextBox.Text = stringOfEach[3];
                }
                _templateRightTextBox.TextChanged += _templateTextBoxOnTextChanged;
            }
        }

        /// <summary>
        /// On a click into an unfocused field, swallows the click so it does not place the caret,
        /// and focuses the field instead; GotFocus then selects the whole text. Once the field has
        /// focus, clicks behave normally.
        /// </summary>
        private void _templateLeftTextBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null || textBox.IsKeyboardFocusWithin)
            { return; }
            e.Handled = true;
            textBox.Focus();
        }

        /// <summary>
        /// Selects all of the TextBox that raised the event, so the first digit typed replaces the
        /// old part.
        /// </summary>
        private void _templateLeftTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            (e.OriginalSource as TextBox)?.SelectAll();
        }

        /// <summary>
        /// Backspace in an empty field moves focus to the previous field with the caret at its end
        /// and raises the same event there. That field also runs this handler, so focus keeps
        /// moving left past empty fields. For example, with fields "10", "", "" and "", Backspace
        /// in the right field lands in the left one.
        /// </summary>
        private void _textBox_KeyDown(object sender, KeyEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
            { return; }

            if (e.Key != Key.Back)
            { return; }

            if (textBox.Equals(_templateRightTextBox))
            {
                if (textBox.Text == string.Empty)
                {
                    _templateMidRightTextBox.Focus();
                    _templateMidRightTextBox.CaretIndex = _templateMidRightTextBox.Text.Length;
                    _templateMidRightTextBox.RaiseEvent(e);
                }
            }
            else if (textBox.Equals(_templateMidRightTextBox))
            {
                if (textBox.Text == string.Empty)
                {
                    _templateMidLeftTextBox.Focus();
                    _templateMidLeftTextBox.CaretIndex = _templateMidLeftTextBox.Text.Length;
                    _templateMidLeftTextBox.RaiseEvent(e);
                }
            }
            else if (textBox.Equals(_templateMidLeftTextBox))
            {
                if (textBox.Text == string.Empty)
                {
                    _templateLeftTextBox.Focus();
                    _templateLeftTextBox.CaretIndex = _templateLeftTextBox.Text.Length;
                    _templateLeftTextBox.RaiseEvent(e);
                }
            }
        }

        private void _templateTextBoxPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
            { return; }

            if (e.Text.Length != 1)
            {
                // Fitting for the copy paste string.
                textBox.Text = string.Empty;
                return;
            }

            var myChar = char.Parse(e.Text);
            // A dot or comma jumps to the next field and is not entered; in the right field it
            // saves instead.
            if (myChar == '.' || myChar == ',')
            {
                _setNextTextBoxFocus(textBox);
                e.Handled = true;
                return;
            }

            if (myChar >= '0' && myChar <= '9')
            {
                // A digit typed into a full three-digit field with nothing selected ends that
                // part. The right field has no next field, so it is set to "255", fully selected,
                // and the digit is dropped; the other fields move focus on. For example, typing
                // "1921" in the left field moves focus on at the fourth digit.
                if (textBox.Text.Length >= 3 && textBox.SelectedText == string.Empty)
                {
                    if (textBox.Equals(_templateRightTextBox))
                    {
                        textBox.Text = "255";
                        setSelectTextToEnd(textBox);
                        e.Handled = true;
                        return;
                    }

                    _setNextTextBoxFocus(textBox);
                }
            }
            else
            {
                // Any other character, such as a letter, is swallowed.
                e.Handled = true;
            }
        }

        private void _templateTextBoxOnTextChanged(object sender, TextChangedEventArgs e)
        {
            // With no binding on IPStringContent, edits are saved only through LostFocus and
            // _setNextTextBoxFocus.
            var bindingExpression = GetBindingExpression(IPStringContentProperty);
            if (bindingExpression != null)
            {
                // With UpdateSourceTrigger.PropertyChanged, or Default, which is PropertyChanged for
                // this property, every edit in any field rewrites IPStringContent. Otherwise the
                // value is only saved when a field is left.
                if (bindingExpression.ParentBinding.UpdateSourceTrigger == UpdateSourceTrigger.PropertyChanged
                    || bindingExpression.ParentBinding.UpdateSourceTrigger == UpdateSourceTrigger.Default)
                {
                    _saveIpString();
                }
            }
        }

        /// <summary>
        /// Selects the whole text, from index 0 to its end, so the next digit replaces it.
        /// </summary>
        private static void setSelectTextToEnd(TextBox textbox)
        {
            textbox.Select(0, textbox.Text.Length);
        }

        /// <summary>
        /// Moves to the field after the given one with its text selected, so typing overwrites it.
        /// From the right field, or any other box, it saves the address instead of moving.
        /// </summary>
        private void _setNextTextBoxFocus(TextBox textbox)
        {
            if (Equals(textbox, _templateLeftTextBox))
            {
                _templateMidLeftTextBox.Focus();
                _templateMidLeftTextBox.SelectAll();
            }
            else if (Equals(textbox, _templateMidLeftTextBox))
            {
                _templateMidRightTextBox.Focus();
                _templateMidRightTextBox.SelectAll();
            }
            else if (Equals(textbox, _templateMidRightTextBox))
            {
                _templateRightTextBox.Focus();
                _templateRightTextBox.SelectAll();
            }
            else
            {
                _saveIpString();
            }
        }

        private void _saveIpString()
        {
            StringBuilder modifiedString = new StringBuilder();
            modifiedString.Append(_getReformedIpOctetText(_templateLeftTextBox.Text) + ".");
            modifiedString.Append(_getReformedIpOctetText(_templateMidLeftTextBox.Text) + ".");
            modifiedString.Append(_getReformedIpOctetText(_templateMidRightTextBox.Text) + ".");
            modifiedString.Append(_getReformedIpOctetText(_templateRightTextBox.Text));

            IPStringContent = modifiedString.ToString();
        }

        /// <summary>
        /// Strips leading zeros and turns an all-zero or empty part into "0": "007" gives "7",
        /// "000" gives "0", and "" gives "0".
        /// </summary>
        private string _getReformedIpOctetText(string inputOctetStr)
        {
            var resultString = inputOctetStr.TrimStart('0');
            if (resultString == string.Empty)
            {
                resultString = "0";
            }

            return resultString;
        }

        /// <summary>
        /// Swallows Space while the field itself has focus, so no space reaches a part.
        /// </summary>
        private void _templateTextPreviewKeyDown(object sender, KeyEventArgs e)
        {
            TextBox targetTextBox = sender as TextBox;
            if (targetTextBox != null)
            {
                if (e.Key == Key.Space && targetTextBox.IsFocused)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Leading zeros are removed and empty text becomes "0". Values over 255 become "255",
        /// selected. Text that does not parse as an int, such as a pasted "1a" or a number too
        /// large for int, becomes "0". For example, "00300" becomes "300" and then "255". Each Text
        /// change here also fires TextChanged.
        /// </summary>
        private void _templateTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
            { return; }

            textBox.Text = textBox.Text.TrimStart('0');
            if (textBox.Text == string.Empty)
            {
                textBox.Text = "0";
            }

            if (textBox.Text != string.Empty)
            {
                int numeric;
                if (int.TryParse(textBox.Text, out numeric))
                {
                    if (numeric > 255)
                    {
                        textBox.Text = "255";
                        setSelectTextToEnd(textBox);
                    }
                }
                else
                {
                    textBox.Text = "0";
                }
            }

            // Leaving any field saves the address. Focus stays where the user moved it.
            _saveIpString();
        }
    }
}
