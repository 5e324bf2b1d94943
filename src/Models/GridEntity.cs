/*
 * Holds a grid's settings as plain get/set properties over private fields. Nothing here validates
 * input or derives one value from another, so each property reads and writes only its own field.
 */
using System;
using System.Collections.Generic;

namespace CalbeRo.Models
{
   public class GridEntity
    {
       private string _gid;
       public string GID
       {
           get { return _gid; }
           set { _gid = value; }
       }
       private string _userid;
       public string UserID
       {
           get { return _userid; }
           set { _userid = value; }
       }
       /// <summary>
       /// CreateTime is DateTime.MinValue until it is set, because nothing assigns it here.
       /// </summary>
       private DateTime _create_time;
       public DateTime CreateTime
       {
           get { return _create_time; }
           set { _create_time = value; }
       }
       /// <summary>
       /// Columns starts as null, not as an empty list. The setter keeps the caller's list
       /// reference, so later changes to that list show through this property.
       /// </summary>
       private IList<GridColumnEntity> _grid_columns_entities;
       public IList<GridColumnEntity> Columns
       {
           get { return _grid_columns_entities; }
           set { _grid_columns_entities = value; }
       }
       private string _group_by;
       public string GroupBy
       {
           get { return _group_by; }
           set { _group_by = value; }
       }
       private int _default_page_pre;
       public int DefaultPrePageCount
       {
           get { return _default_page_pre; }
           set { _default_page_pre =value; }
       }
       /// <summary>
       /// No code here ties this count to DefaultPrePageCount. Both start at 0 and are set
       /// separately.
       /// </summary>
       private int _page_pre;
       public int PagePreCount
       {
           get { return _page_pre; }
           set { _page_pre = value; }
       }
    }
}
