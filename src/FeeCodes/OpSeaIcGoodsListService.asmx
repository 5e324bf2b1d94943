<%@ WebService Language="C#" CodeBehind="OpSeaIcGoodsListService.asmx.cs" Class="CalbeRo.FeeCodes.OpZenmerioTruckAdapter" %>
