namespace StarTaker.State
{
    /** A level state event signifying the state change of a trigger.
     */
    public class Trigger
    {
        public Trigger() { }


        public string Name { get; set; }

        public string State { get; set; }
    }
}
