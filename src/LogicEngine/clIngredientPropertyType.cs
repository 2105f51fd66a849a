/*
 * Declares a class whose only member is an empty public constructor.
 */
namespace LogicEngine
{
	public class clIngredientPropertyType
	{
		public clIngredientPropertyType()
		{

		}


	}

}
