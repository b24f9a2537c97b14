/*
 * Reads two integer columns from a dictionary row into tutorial_id and tutorialphase_id, and
 * ToString writes them back as one line; for example, 3 and 5 give 3|5.
 */
using System;
using System.Collections.Generic;

namespace Outset
{
    /// <summary>
    /// The phase reached in one tutorial. Row of player_tutorial.
    /// </summary>
    public class T_PlayerTutorial : SqlDataBase
    {
        public int tutorial_id;
        public int tutorialphase_id;

        public override SqlDataBase InitWithAttributes(Dictionary<string, object> data)
        {
            tutorial_id = Convert.ToInt32(data["tutorial_id"]);
            tutorialphase_id = Convert.ToInt32(data["tutorialphase_id"]);
            return this;
        }

        public override string ToString()
        {
            return tutorial_id + "|" + tutorialphase_id;
        }
    }
}
