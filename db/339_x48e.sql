-- x48e (issue 48): what the views' sub-lists need of the schema.
-- A container application's cost row keeps its unit as text (OpCtnApplyCostitems.UNIT is a string, its save sends it as one).
ALTER TABLE [dbo].[op_ctnapplycostitems] ALTER COLUMN [UNIT] nvarchar(200) NULL
GO
