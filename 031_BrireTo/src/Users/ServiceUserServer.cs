/*
 * A UserServer subclass that only stores the UserManagerSettings it is constructed with.
 */
namespace BrireTo.Users
{
    public class ServiceUserServer : UserServer 
    {
        private UserManagerSettings settings;

        public ServiceUserServer(UserManagerSettings settings)
        {
            this.settings = settings;
        }
    }
}
