using System.Web.UI;

namespace EvreTix.Common
{
    /// <summary>
    /// The base class of every management page.
    /// </summary>
    public class CustomerPageAction : Page
    {
    }
}
