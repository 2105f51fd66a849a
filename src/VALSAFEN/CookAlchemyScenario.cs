/*
 * A scenario type that adds nothing to BaseScenario.
 */
using LogicEngine;

namespace VALSAFEN
{
    public class CookAlchemyScenario : BaseScenario
    {
        public CookAlchemyScenario() : base()
        {
            
        }
    }
}
