using System.ComponentModel;

namespace Brilerel.Base
{
    /// <summary>
    /// A list of rows that a grid binds to (HelperSQL.GetPageDataCollection).
    /// </summary>
    public class BindingCollection<T> : BindingList<T>
    {
    }
}
