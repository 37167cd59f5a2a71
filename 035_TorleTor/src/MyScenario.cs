/*
 * An empty scenario type whose Initialize does nothing.
 */
namespace TorleTor
{
    public class MyScenario
    {
        public void Initialize()
        {

        }
    }
}
