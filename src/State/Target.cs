namespace StarTaker.State
{
    /** A level state event signifying the state change of a target.
     */
    public class Target
    {
        public Target() { }


        public string Name { get; set; }

        public string State { get; set; }
    }
}
