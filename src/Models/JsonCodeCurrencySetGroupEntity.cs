/*
 * Wraps a list of JsonCodeCurrencySetEntity items under one property so they can be passed or
 * serialised together. The list stays null until it is assigned.
 */
using System.Collections.Generic;

namespace CalbeRo.Models
{
	public class JsonCodeCurrencySetGroupEntity

	{

		private List<JsonCodeCurrencySetEntity> _json_CodeCurrencySet_entities;



		public JsonCodeCurrencySetGroupEntity()

		{

		
		}



		public List<JsonCodeCurrencySetEntity> JsonCodeCurrencySetEntities

		{

			get { return _json_CodeCurrencySet_entities; }

			set { _json_CodeCurrencySet_entities = value; }

		}

	}

}
