/*
 * Result types for rule runs. ValidationResult records one finding with its message, event, rule
 * and property. ValidationResultCollection gathers the findings from rule actions, treats any
 * finding as an error and can join their messages into text. ValidationMessage keeps one text per
 * culture. All three types are marked serializable.
 */
using System;
using System.Globalization;
using System.Collections.Generic;

namespace VALRELIO.Runtime.RuleEngine
{
    [Serializable]
    public class ValidationResult
    {
        private string _message = "";
        private string _eventName = "";
        private string _ruleName = "";
        /// <summary>
        /// Unlike the other fields this one starts null, so a default-constructed result reports a
        /// null PropertyName but empty strings for the rest.
        /// </summary>
        private string _propertyName;

        public string Message
        {
            set { _message = value; }
            get { return _message; }
        }

        public string EventName
        {
            set { _eventName = value; }
            get { return _eventName; }
        }

        public string RuleName
        {
            set { _ruleName = value; }
            get { return _ruleName; }
        }

        public string PropertyName
        {
            get
            {
                return _propertyName;
            }
            set
            {
                _propertyName = value;
            }
        }

        public ValidationResult(
                string message,
                string eventName,
                string ruleName,
                string propertyName
            )
        {
            // Passing null here stores null, overriding the empty-string defaults.
            _message = message;
            _eventName = eventName;
            _propertyName = propertyName;
            _ruleName = ruleName;
        }

        public ValidationResult() { }
    }

    [Serializable]
    public class ValidationMessage
    {
        /// <summary>
        /// Lookup uses CultureInfo equality, so "en-US" and "en" are separate entries with no
        /// fallback between them.
        /// </summary>
        private Dictionary<CultureInfo, string> _message = new Dictionary<CultureInfo, string>();

        public ValidationMessage() { }
        public bool ExistsCulture(CultureInfo culture)
        {
            return _message.ContainsKey(culture);
        }

        public string GetValue(CultureInfo culture)
        {
            if (_message.ContainsKey(culture))
            {
                return _message[culture];
            }
            return null;
        }

        /// <summary>
        /// Only updates a culture that is already present; for a new culture it does nothing,
        /// whereas Add inserts it.
        /// </summary>
        public void SetValue(CultureInfo culture, string value)
        {
            if (_message.ContainsKey(culture))
            {
                _message[culture] = value;
            }
        }

        public void Add(CultureInfo culture, string value)
        {
            if (_message.ContainsKey(culture))
            {
                _message[culture] = value;
            }
            else
            {
                _message.Add(culture, value);
            }
        }

        public void Remove(CultureInfo culture)
        {
            _message.Remove(culture);
        }

        public CultureInfo[] Keys
        {
            get
            {
                // Returns a copy, so changing the array does not affect the stored messages.
                return new List<CultureInfo>(_message.Keys).ToArray();
            }
        }
    }

    [Serializable]
    public class ValidationResultCollection
    {
        private List<ValidationResult> results = new List<ValidationResult>();

        public void AddValidationResult(ValidationResult result)
        {
            results.Add(result);
        }

        public List<ValidationResult> GetValidationResult()
        {
            // Returns the live list, so callers that add or remove entries change the collection
            // directly.
            return results;
        }

        public bool HasError
        {
            get
            {
                // Any result, whatever its message, counts as an error; there is no severity.
                return (results.Count > 0);
            }
        }

        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (ValidationResult result in results)
            {
                // Writes one message per line in the order the results were added; an empty
                // collection yields an empty string.
                sb.AppendLine(string.Format("{0}", result.Message));
            }
            return sb.ToString();
        }
    }
}
