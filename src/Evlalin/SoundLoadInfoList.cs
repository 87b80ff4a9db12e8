/*
 * Named list type holding sound load entries for the sound manager.
 */
using System.Collections.Generic;

namespace Evlalin
{
    public class SoundLoadInfoList : List<SoundManager.LoadInfo>
    {
    }
}
