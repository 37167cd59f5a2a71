/*
 * An empty public class; the namespace and class name are filled in from template parameters.
 */
namespace $rootnamespace$
{
    public class $safeitemname$
    {
    }
}
