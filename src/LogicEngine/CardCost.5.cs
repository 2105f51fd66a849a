using System.Security;
#pragma warning disable 162
namespace LogicEngine
{
    public partial class CardCost
    {

    }
}
