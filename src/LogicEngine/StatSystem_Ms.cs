/*
 * Counts the items Save will write for a StatSystem, so a ProgressCalc knows its total before
 * saving. The count covers the object's start and end, the Stats header, count and end, and one
 * item per entry; each unseen Stat is counted through its own CalcMaxSize.
 */
using DeInspektor.Attributes;
using Sirenix.Serialization;
using System;
using System.Linq;
using UnityEngine;
using DeExtensions;
using VALSAFEN;

namespace LogicEngine
{
    //PackStructMS StatSystem
    public partial class StatSystem //PackStruct StatSystem XY 771BFB5A500775C0
    {
        //771BFB5A500775C0
        public void CalcMaxSize(ProgressCalc pc)
        {
            pc.MaxValue++;

            //Stats 4B1BFBC8EF078310 0D289AC53101C8A2 120863994
            if (Stats != null)
            {
                pc.IncMax(1);
                pc.IncMax(1);

                for (int i = 0; i < Stats.Count; i++)
                {
                    if (Stats[i] != null)
                    {
                        if (Stats[i].Stat_ObjectID != 0)
                        {
                            pc.IncMax(1);
                        }
                        else if (!pc.ObjSet.Contains(Stats[i].GetHashCode()))
                        {
                            // ObjSet holds hash codes already counted, so a Stat shared by several
                            // entries is walked once and each later entry counts as one reference
                            // item, as in Save.
                            pc.ObjSet.Add(Stats[i].GetHashCode());
                            Stats[i].CalcMaxSize(pc);
                        }
                        else
                        {
                            pc.IncMax(1);
                        }
                    }
                    else
                    {
                        pc.IncMax(1);
                    }
                }

                pc.IncMax(1);
            }

            pc.MaxValue++;
        }
    }
}
