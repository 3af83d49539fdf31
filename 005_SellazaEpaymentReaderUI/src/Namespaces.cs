// The models import these namespaces (Properties, Events) without using a type from them;
// the declarations let those using directives compile.
namespace Sellaza.Epayment.Reader.UI.Properties
{
}

namespace Sellaza.Epayment.Reader.UI.Events
{
}
