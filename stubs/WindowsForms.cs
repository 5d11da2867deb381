// Stand-in for the maker's NorthernApex.Windows.Forms library (not available here): FormValidator
// (input validation of form controls), ValidationRules (ready-made rules) and ResourceUtils (typed
// reads of the application's app settings). Only the members that src/ calls.

using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace NorthernApex.Windows.Forms
{
    /// <summary>
    /// What one control must hold. Checks in this order: required (empty text), pattern, number
    /// range, custom validator. An empty pattern means no pattern.
    /// </summary>
    public class ValidationRule
    {
        public string DisplayName { get; set; }
        public string Pattern { get; set; }
        public bool Required { get; set; }
        public FormValidator.CustomValidator Custom { get; set; }

        /// <summary>When true a non-empty text must be a number from Minimum to Maximum.</summary>
        public bool IsNumber { get; set; }
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public int DecimalPlaces { get; set; }
        public bool AllowNegative { get; set; }

        /// <summary>Null when the control passes, else the message saying why not.</summary>
        public string Check(Control control)
        {
            string name = string.IsNullOrEmpty(DisplayName) ? control.Name : DisplayName;
            string text = control.Text;
            if (text.Trim().Length == 0)
            {
                if (Required)
                    return name + " is required.";
                if (Custom == null)
                    return null;
            }
            else
            {
                if (!string.IsNullOrEmpty(Pattern) && !Regex.IsMatch(text, Pattern))
                    return name + " is not valid.";
                if (IsNumber)
                {
                    NumberStyles styles = (DecimalPlaces > 0 ? NumberStyles.AllowDecimalPoint : NumberStyles.None)
                        | (AllowNegative ? NumberStyles.AllowLeadingSign : NumberStyles.None)
                        | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite;
                    double number;
                    if (!double.TryParse(text, styles, CultureInfo.CurrentCulture, out number)
                        || Math.Round(number, DecimalPlaces) != number
                        || number < Minimum || number > Maximum)
                        return string.Format("{0} must be a number from {1} to {2}{3}.", name, Minimum, Maximum,
                            DecimalPlaces == 0 ? " without decimals" : " with at most " + DecimalPlaces + " decimals");
                }
            }
            if (Custom != null && !Custom(control))
                return name + " is not valid.";
            return null;
        }
    }

    /// <summary>Ready-made rules for SQL Server sign-in fields.</summary>
    public class ValidationRules
    {
        /// <summary>A login name: letters, digits and . _ - @ \ (domain\user), 1 to 128 characters.</summary>
        public ValidationRule UserName => new ValidationRule
        {
            DisplayName = "User name", Pattern = @"^[\w.@\\-]{1,128}$", Required = true
        };

        /// <summary>A password: 1 to 128 characters, not only blanks.</summary>
        public ValidationRule Password => new ValidationRule
        {
            DisplayName = "Password", Pattern = @"^(?=.*\S).{1,128}$", Required = true
        };
    }

    /// <summary>
    /// Checks registered controls when they lose the focus (their Validating event: a failure
    /// cancels it, so the focus stays) and on request (Validate). Each result is reported through
    /// the Validated callback.
    /// </summary>
    public class FormValidator
    {
        public delegate bool CustomValidator(Control control);

        public delegate void ControlValidatedDelegate(Control control, bool isValid, string message);

        private readonly Dictionary<Control, ValidationRule> _rules = new Dictionary<Control, ValidationRule>();
        private ControlValidatedDelegate _validated;

        /// <summary>Raised before Validate moves the focus to a control that failed.</summary>
        public event Action<Control> MovingFocusToControl;

        /// <summary>A validator for controls of the form (each control is registered by With).</summary>
        public static FormValidator From(Form form)
        {
            return new FormValidator();
        }

        public FormValidator With(Control control, string pattern, CustomValidator validator, bool required)
        {
            AddValidation(control, new ValidationRule { Pattern = pattern, Custom = validator, Required = required });
            return this;
        }

        public FormValidator With(Control control, string pattern, string displayName, bool required)
        {
            AddValidation(control, new ValidationRule { Pattern = pattern, DisplayName = displayName, Required = required });
            return this;
        }

        /// <summary>Sets the callback that receives every result.</summary>
        public FormValidator Validated(ControlValidatedDelegate callback)
        {
            _validated = callback;
            return this;
        }

        /// <summary>Shows the value in the control; its rule accepts any text.</summary>
        public void Invoke(Control control, object value)
        {
            control.Text = Convert.ToString(value, CultureInfo.CurrentCulture);
            AddValidation(control, new ValidationRule());
        }

        /// <summary>Shows the value in the control; its text must match the pattern.</summary>
        public void Invoke(Control control, object value, string pattern, bool required)
        {
            control.Text = Convert.ToString(value, CultureInfo.CurrentCulture);
            AddValidation(control, new ValidationRule { Pattern = pattern, Required = required });
        }

        /// <summary>
        /// Shows the number with the given decimal places; its text must be a number from minimum
        /// to maximum with at most that many decimal places; empty text and negative numbers
        /// only when allowed.
        /// </summary>
        public void Invoke(Control control, double value, double minimum, double maximum, int decimalPlaces,
            bool allowEmpty, bool allowNegative)
        {
            control.Text = value.ToString("F" + decimalPlaces, CultureInfo.CurrentCulture);
            AddValidation(control, new ValidationRule
            {
                IsNumber = true, Minimum = minimum, Maximum = maximum, DecimalPlaces = decimalPlaces,
                Required = !allowEmpty, AllowNegative = allowNegative
            });
        }

        /// <summary>Registers (or replaces) the rule of a control.</summary>
        public void AddValidation(Control control, ValidationRule rule)
        {
            if (!_rules.ContainsKey(control))
                control.Validating += OnControlValidating;
            _rules[control] = rule;
        }

        public void RemoveValidation(Control control)
        {
            if (_rules.Remove(control))
                control.Validating -= OnControlValidating;
        }

        /// <summary>
        /// Checks the control now. On failure raises MovingFocusToControl and focuses the control.
        /// A control without a rule passes.
        /// </summary>
        public bool Validate(Control control)
        {
            string message = Check(control);
            if (message == null)
                return true;
            MovingFocusToControl?.Invoke(control);
            control.Focus();
            return false;
        }

        private void OnControlValidating(object sender, CancelEventArgs e)
        {
            // Only the control that the focus is leaving is checked, as on .NET; Mono also raises
            // Validating for every other child when its form closes.
            Control control = (Control)sender;
            if (control.Focused && Check(control) != null)
                e.Cancel = true;
        }

        private string Check(Control control)
        {
            ValidationRule rule;
            if (!_rules.TryGetValue(control, out rule))
                return null;
            string message = rule.Check(control);
            _validated?.Invoke(control, message == null, message ?? "");
            return message;
        }
    }

    /// <summary>Typed reads of ConfigurationManager.AppSettings (a missing key gives the default).</summary>
    public static class ResourceUtils
    {
        public static bool GetBoolAppSetting(string key)
        {
            return Convert.ToBoolean(ConfigurationManager.AppSettings[key], CultureInfo.InvariantCulture);
        }

        public static int GetIntAppSetting(string key)
        {
            return Convert.ToInt32(ConfigurationManager.AppSettings[key], CultureInfo.InvariantCulture);
        }
    }
}
