using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Connect.Indexing.Lucene
{
    /// <summary>
    /// This class creates tokens from query string expression,
    /// tokens keywords and query search as well as logical operators.
    /// </summary>
    class ExpressionTokenizer
    {
        /// <summary>
        /// Stays empty with the default constructor, so Tokens then yields a single empty term.
        /// </summary>
        string m_expression = string.Empty;
        /// <summary>
        /// Constructor
        /// </summary>
        public ExpressionTokenizer()
        {
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="expression">expression string</param>
        public ExpressionTokenizer(string expression)
        {
            m_expression = expression;
        }
        /// <summary>
        /// List of tokens provide
        /// </summary>
        public List<string> Tokens
        {

            get
            {
                // a list of sting needed
                List<string> lstTokens = new List<string>();
                // log operator flasg
                bool logicalOperator = true;
                // regular expression object
                Regex regEx = new Regex(RegularExpression);
                // get all expression match
                MatchCollection matches = regEx.Matches(m_expression);
                // go through all matched item
                foreach (Match token in matches)
                {
                    // extract the global name / logical condition out of it
                    string value = GlobalName(token.Value, ref logicalOperator);
                    // check for empty token
                    if (value != string.Empty)
                    {
                        // store it
                        lstTokens.Add(value);
                    }
                }
                // if no token or operator found
                if (lstTokens.Count == 0 || logicalOperator)
                {
                    // set token with empty string
                    // this will result in all record to search
                    lstTokens.Add(string.Empty);
                }
                return lstTokens;
            }
        }
        /// <summary>
        /// Matching expression for system
        /// </summary>
        string RegularExpression
        {
            get
            {
                // Either a quoted phrase, kept with its quotes, whose body holds none of the
                // quotation characters, or a run of non-whitespace. The second part can match an
                // empty string between words.
                return @"(""[^" + QueryLanguageStrings.QuotationMarks + @"]*"")|(\S*)";
            }
        }
        /// <summary>
        /// Normalizing a logical operator token and flagging non-operator tokens
        /// </summary>
        /// <param name="token">token search</param>
        /// <param name="logical">logical operator</param>
        /// <returns>The token, with logical operators in upper case</returns>
        string GlobalName(string token, ref bool logical)
        {
            // reset token
            if (string.Compare(token, "AND", true) == 0)
            {
                // Operators compare case-insensitively, so "and", "And" and "AND" all become
                // "AND".
                token = "AND";
            }
            else if (string.Compare(token, "OR", true) == 0)
            {
                token = "OR";
            }
            else if (string.Compare(token, "NOT", true) == 0)
            {
                token = "NOT";
            }
            else
                if (token != string.Empty)
                {
                    // Any real term clears the flag, so the caller knows the query is not made
                    // only of operators.
                    logical = false;
                }
            return token;
        }

    }
}
