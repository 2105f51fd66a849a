using DeInspektor.Attributes;
using Sirenix.Serialization;
using UnityEngine;
using DeExtensions;
using VALSAFEN;

namespace LogicEngine
{
    //PackStructFs StatSystem
    public partial class StatSystem //PackStruct StatSystem XY 771BFB5A500775C0
    {
    }
}
