/*
 * Wraps a list of JsonImportReceiptListEntity rows under one property for passing or serialising
 * as a group. The list is null until it is assigned.
 */
using System.Collections.Generic;

namespace CalbeRo.Models
{
	public class JsonImportReceiptListGroupEntity

	{

		private List<JsonImportReceiptListEntity> _json_ImportReceiptList_entities;



		public JsonImportReceiptListGroupEntity()

		{

		
		}



		public List<JsonImportReceiptListEntity> JsonImportReceiptListEntities

		{

			get { return _json_ImportReceiptList_entities; }

			set { _json_ImportReceiptList_entities = value; }

		}

	}

}
