namespace BrireTo.ST.Providers {
    /// <summary>
    /// A second multi provider instance with its own id, independent of BriretoStream1.
    /// </summary>
    public class BriretoStream2 : BriretoSTREAMmulti {
        public BriretoStream2(Framework framework)
            : base(framework) {

            this.Id = 61;
            this.name = "Brireto Stream 2";
            this.description = "Brireto Stream 2";
        }
    }
}
