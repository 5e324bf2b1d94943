/*
 * Collects JsonTopCtnEntity items in one list property for serialising as a group. The list starts
 * null.
 */
using System.Collections.Generic;

namespace CalbeRo.Models
{
	public class JsonTopCtnGroupEntity

	{
		private List<JsonTopCtnEntity> _json_TopCtn_entities;

		public JsonTopCtnGroupEntity()

		{

		
		}

		public List<JsonTopCtnEntity> JsonTopCtnEntities
		{
			get { return _json_TopCtn_entities; }

			set { _json_TopCtn_entities = value; }
		}

	}

}
