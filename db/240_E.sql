-- Group E (WebForms carrier rates, CRM and reports): the data its screens start from.

-- The seeded user sees every carrier sales rate (the sales lists read their range by this name).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('E0000000-0000-0000-0240-000000000001', 'modCrmPriceCarrierSellList', N'销售运价', '~/PriceCarrier/CrmPriceCarrierSellList.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('E0000000-0000-0000-0240-000000000002', 'U0000000-0000-0000-0000-000000000001', 'E0000000-0000-0000-0240-000000000001', 0, 0)
GO

-- The seeded user sees and edits every client quotation (list, its grid source and the quotation form read this name).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('E0000000-0000-0000-0240-000000000003', 'modCRMClientQuotationList', N'客户报价', '~/CRM/CRMClientQuotationList.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('E0000000-0000-0000-0240-000000000004', 'U0000000-0000-0000-0000-000000000001', 'E0000000-0000-0000-0240-000000000003', 0, 0)
GO

-- The seeded user sees every question of the client FAQ (its grid source and form read this name).
INSERT INTO user_authority_info (GID, NAME, DESCRIPTION, MODULEURL, ISDELETE) VALUES ('E0000000-0000-0000-0240-000000000005', 'modCRMInfoFaqList', N'询价报价', '~/CRM/CRMInfoFaqInfo.aspx', 0)
INSERT INTO user_authority_range (GID, USERID, AUTHORITYID, VISIBLERANGE, OPERATERANGE) VALUES ('E0000000-0000-0000-0240-000000000006', 'U0000000-0000-0000-0000-000000000001', 'E0000000-0000-0000-0240-000000000005', 0, 0)
GO

-- The FAQ form writes the shipment it asks about with the question (CRMInfoFAQEntity).
ALTER TABLE crm_info_faq ADD PORTLOAD nvarchar(200) NULL, PORTDISCHARGE nvarchar(200) NULL, ETD datetime NULL, CNTRTOTAL nvarchar(200) NULL, ISTHROUGH bit NULL DEFAULT (0), GOODSNAME nvarchar(200) NULL, KGS decimal(18,4) NULL, PRICE decimal(18,4) NULL, SHORTNAME nvarchar(200) NULL
GO
