/*
 * Exposes the generated Android resource identifiers under this namespace's Resource name.
 */
namespace uk.co.dalledor.android.countermark
{
	public class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant
	{
	}
}
