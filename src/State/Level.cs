using System.Collections.Generic;

namespace StarTaker.State
{
    /** A single level, which is a list of state events that have occurred (triggers and targets).
     */
    public class Level
    {
        public Level() { }


        public List<Target> Targets { get; set; } = new List<Target>();

        public List<Trigger> Triggers { get; set; } = new List<Trigger>();
    }
}
