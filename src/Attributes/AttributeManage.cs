/*
 * Looks up an attribute by name and, for the company attribute type, pairs it with the
 * company-specific record for a given company ID. FindAttributeByName first asks AttributeDA for
 * the attribute, then passes the attribute's GID and the company ID to AttributeCompanyDA. When
 * both are found, it stores the company record and a one-item attribute list in the instance
 * fields and returns the company record. Other attribute types fall through and return a bare new
 * object. Both constructors leave the fields unset.
 */
using System.Collections.Generic;
using System.Web;

using CalbeRo.Models;
using CalbeRo.EntityDA;

namespace CalbeRo.Attributes
{
    public class AttributeManage
    {
        /// <summary>
        /// 属性描述
        /// </summary>
        private IList<AttributeEntity> _attributeEntities;
        /// <summary>
        /// 公司属性
        /// </summary>
        private AttributeCompanyEntity _attributeCompanyEntity;

        /// <summary>
        /// 属性管理
        /// </summary>
        public AttributeManage()
        { 

        }

        /// <summary>
        /// 带公司信息的属性管理
        /// </summary>
        public AttributeManage(string tempCompanyID, AttributeType tempAttributeType)
        { 

        }


        /// <summary>
        /// The result needs a type check by the caller: an AttributeCompanyEntity with Attributes
        /// filled when both lookups succeed, the company entity without attributes when its GID is
        /// null, null when the company lookup returns null, and a bare new object when the
        /// attribute is missing, its GID is null, or the type is not COMPANYATTRIBUTE.
        /// </summary>
        public object FindAttributeByName(string tempAttributeName, AttributeType tempAttributeType, string tempCompanyID)
        {
            object returnAttribute = new object();

            switch (tempAttributeType)
            {
                case AttributeType.COMPANYATTRIBUTE:
                    AttributeDA attributeDA = new AttributeDA ();     //属性
                    AttributeEntity attributeEntity = new AttributeEntity();
                    attributeEntity  = attributeDA.GetAttributeByName(tempAttributeName);

                    if(attributeEntity != null)
                    {
                        if(attributeEntity.GID != null)
                        {
                            AttributeCompanyDA attributeCompanyDA = new AttributeCompanyDA();     //属性
                            AttributeCompanyEntity attributeCompanyEntity = new AttributeCompanyEntity();

                            attributeCompanyEntity = attributeCompanyDA.GetCompanyAttributeByAttributeAndCompany(attributeEntity.GID, tempCompanyID);

                            if(attributeCompanyEntity != null)
                            {
                                if(attributeCompanyEntity.GID != null)
                                {
                                    // The result is kept in instance fields, so a later call on
                                    // the same instance overwrites them; on this path the list
                                    // holds exactly this one attribute.
                                    _attributeCompanyEntity = attributeCompanyEntity;

                                    _attributeEntities = new List<AttributeEntity>();
                                    _attributeEntities.Add(attributeEntity);

                                    _attributeCompanyEntity.Attributes = _attributeEntities;

                                    returnAttribute = _attributeCompanyEntity;
                                }else
                                {
                                    // A company record with a null GID is returned as is, without
                                    // the Attributes list attached.
                                    returnAttribute = attributeCompanyEntity;
                                }
                            }else
                            {
                                // attributeCompanyEntity is null on this branch, so the method
                                // returns null rather than the placeholder object.
                                returnAttribute = attributeCompanyEntity;
                            }
                        }
                    }
                    break;
                // DEPARTMENT and PERSONAL do no lookup, so they return the placeholder new object
                // created at the start.
                case AttributeType.DEPARTMENT:
                    break;
                case AttributeType.PERSONAL:
                    break;
                default:
                    break;
            }


            return returnAttribute;

        }

    }
}
