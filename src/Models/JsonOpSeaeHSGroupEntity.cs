/*
 * Groups JsonOpSeaeHSEntity items in one list property for serialising them together. The list is
 * null until assigned.
 */
using System.Collections.Generic;

namespace CalbeRo.Models
{
	public class JsonOpSeaeHSGroupEntity

	{

		private List<JsonOpSeaeHSEntity> _json_OpSeaeHS_entities;



		public JsonOpSeaeHSGroupEntity()

		{

		
		}



		public List<JsonOpSeaeHSEntity> JsonOpSeaeHSEntities

		{

			get { return _json_OpSeaeHS_entities; }

			set { _json_OpSeaeHS_entities = value; }

		}

	}

}
