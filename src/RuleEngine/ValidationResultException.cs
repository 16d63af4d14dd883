/*
 * Business exception carrying the validation results a stateless rule session gathered; its
 * message is that collection's text.
 */
using VALRELIO.Runtime.Common;

namespace VALRELIO.Runtime.RuleEngine
{
    public class ValidationResultException : VALRELIOBizException
    {
        string _errorCodePrefix;
        protected override string ErrorCodePrefix
        {
            get
            {
                return _errorCodePrefix;
            }
        }

        ValidationResultCollection _validationResult;
        public ValidationResultCollection ValidationResult
        {
            get
            {
                return _validationResult;
            }
        }
        /// <summary>
        /// The base gets an empty message and a null second argument, because Message is overridden
        /// to read the collection.
        /// </summary>
        public ValidationResultException(ValidationResultCollection validationResult):base("",null)
        {
            _validationResult = validationResult;
       }

        public override string Message
        {
            get
            {
                // The message is built from the collection each time Message is read.
                return _validationResult.ToString();
            }
        }
    }
}
