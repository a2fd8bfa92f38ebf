using System;

namespace Obvalio.Core
{
    /// <summary>
    /// On a property of a row class: IsNotSqlField true keeps it out of the table's columns.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SQLHelpAttribute : Attribute
    {
        public SQLHelpAttribute(bool isNotSqlField)
        {
            IsNotSqlField = isNotSqlField;
        }

        public bool IsNotSqlField { get; set; }
    }
}
