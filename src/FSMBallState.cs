/*
 * A static map from the integer keys 1 through 4 to the names "Normal", "LittleSmoke", "BigSmoke"
 * and "Particle".
 */
using System.Collections.Generic;

public class FSMBallState
{
    public static Dictionary<int, string> windowKeyClass = new Dictionary<int, string> { { 1, "Normal" }, { 2, "LittleSmoke" }, { 3, "BigSmoke" }, { 4, "Particle" } };

}
