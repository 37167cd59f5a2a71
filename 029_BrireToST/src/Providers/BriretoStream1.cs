/*
 * The same two-connection provider as its base, registered under its own id, name and description.
 */
namespace BrireTo.ST.Providers {
    public class BriretoStream1 : BriretoSTREAMmulti {
        public BriretoStream1(Framework framework)
            : base(framework) {

            this.Id = 60;
            this.name = "Brireto Stream 1";
            this.description = "Brireto Stream 1";
        }
    }
}
