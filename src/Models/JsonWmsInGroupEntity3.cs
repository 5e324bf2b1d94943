/*
 * Collects JsonWmsInEntity3 items in one list property for serialising as a group. The list starts
 * null.
 */
using System.Collections.Generic;

namespace CalbeRo.Models
{
	public class JsonWmsInGroupEntity3

	{

		private List<JsonWmsInEntity3> _json_WmsIn_entities;



		public JsonWmsInGroupEntity3()

		{

		
		}



		public List<JsonWmsInEntity3> JsonWmsInEntities

		{

			get { return _json_WmsIn_entities; }

			set { _json_WmsIn_entities = value; }

		}

	}

}
