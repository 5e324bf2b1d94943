"""The trading system's web service, PrineTix.asmx at 203.0.113.10:54972, for outsideweb.py. The
import screens (Import/GARTADOR's SendXML, through XXHDAL and InvokeWebService.WebServiceHelper)
read its WSDL, compile a proxy from it and call ReceiveDoc_direct, ReceiveFee_direct,
ReceiveCargo_direct and ReceiveImportInfo_direct with the company's name and a condition; each
answers a string of XML (SyncReceiptDoc, SyncFee, SyncCargo, ImportInfo) with the records that
prinetix.json holds for that company (none for one it doesn't know).
"""
import json
import os
import re
from xml.sax.saxutils import escape

NS = "http://tempuri.org/"
DATA_NS = "urn:Declaration:datamodel:standard:CN:MT2101:1"
ADDRESS = "http://203.0.113.10:54972/webservice/PrineTix.asmx"
DATA = json.load(open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "prinetix.json"), encoding="utf-8"))
# each method: the root of the XML it answers, its list element, the item element and the records
METHODS = {
    "ReceiveDoc_direct": ("SyncReceiptDoc", "DocList", "Doc", "docs"),
    "ReceiveFee_direct": ("SyncFee", "SyncFeeList", "Fee", "fees"),
    "ReceiveCargo_direct": ("SyncCargo", "SyncCargoList", "Cargo", "cargo"),
    "ReceiveImportInfo_direct": ("ImportInfo", "ImportList", "Import", "imports"),
}


def wsdl():
    names = list(METHODS)
    types = "".join(
        '<s:element name="%s"><s:complexType><s:sequence>'
        '<s:element minOccurs="0" maxOccurs="1" name="companyname" type="s:string"/>'
        '<s:element minOccurs="0" maxOccurs="1" name="condition" type="s:string"/>'
        '</s:sequence></s:complexType></s:element>'
        '<s:element name="%sResponse"><s:complexType><s:sequence>'
        '<s:element minOccurs="0" maxOccurs="1" name="%sResult" type="s:string"/>'
        '</s:sequence></s:complexType></s:element>' % (m, m, m) for m in names)
    messages = "".join(
        '<wsdl:message name="%sSoapIn"><wsdl:part name="parameters" element="tns:%s"/></wsdl:message>'
        '<wsdl:message name="%sSoapOut"><wsdl:part name="parameters" element="tns:%sResponse"/></wsdl:message>' % (m, m, m, m) for m in names)
    operations = "".join(
        '<wsdl:operation name="%s"><wsdl:input message="tns:%sSoapIn"/><wsdl:output message="tns:%sSoapOut"/></wsdl:operation>' % (m, m, m) for m in names)
    bindings = "".join(
        '<wsdl:operation name="%s"><soap:operation soapAction="%s%s" style="document"/>'
        '<wsdl:input><soap:body use="literal"/></wsdl:input><wsdl:output><soap:body use="literal"/></wsdl:output></wsdl:operation>' % (m, NS, m) for m in names)
    return ('<?xml version="1.0" encoding="utf-8"?>'
            '<wsdl:definitions xmlns:soap="http://schemas.xmlsoap.org/wsdl/soap/" xmlns:s="http://www.w3.org/2001/XMLSchema" '
            'xmlns:tns="%s" xmlns:wsdl="http://schemas.xmlsoap.org/wsdl/" targetNamespace="%s">'
            '<wsdl:types><s:schema elementFormDefault="qualified" targetNamespace="%s">%s</s:schema></wsdl:types>%s'
            '<wsdl:portType name="PrineTixSoap">%s</wsdl:portType>'
            '<wsdl:binding name="PrineTixSoap" type="tns:PrineTixSoap"><soap:binding transport="http://schemas.xmlsoap.org/soap/http"/>%s</wsdl:binding>'
            '<wsdl:service name="PrineTix"><wsdl:port name="PrineTixSoap" binding="tns:PrineTixSoap"><soap:address location="%s"/></wsdl:port></wsdl:service>'
            '</wsdl:definitions>') % (NS, NS, NS, types, messages, operations, bindings, ADDRESS)


def records(method, company):
    root, lst, item, key = METHODS[method]
    rows = DATA.get(company, {}).get(key, [])
    inner = "".join("<%s>%s</%s>" % (item, "".join("<%s>%s</%s>" % (k, escape(v), k) for k, v in r.items()), item) for r in rows)
    return '<?xml version="1.0" encoding="utf-16"?><%s xmlns="%s"><%s>%s</%s></%s>' % (root, DATA_NS, lst, inner, lst, root)


def field(body, name):
    m = re.search(r"<(?:\w+:)?%s>(.*?)</(?:\w+:)?%s>" % (name, name), body, re.S)
    return m.group(1) if m else ""


def answer(method, path, query, body, headers):
    if path.lower() != "/webservice/prinetix.asmx":
        return 404, "text/plain; charset=utf-8", ("not found: " + path).encode("utf-8")
    if method == "GET":
        return 200, "text/xml; charset=utf-8", wsdl().encode("utf-8")
    text = body.decode("utf-8")
    name = (headers.get("SOAPAction") or "").strip('"').rsplit("/", 1)[-1]
    if name not in METHODS:
        return 500, "text/plain; charset=utf-8", ("no such method: " + name).encode("utf-8")
    company = field(text, "companyname")
    result = records(name, company.replace("&amp;", "&").replace("&lt;", "<").replace("&gt;", ">"))
    envelope = ('<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="http://schemas.xmlsoap.org/soap/envelope/">'
                '<soap:Body><%sResponse xmlns="%s"><%sResult>%s</%sResult></%sResponse></soap:Body></soap:Envelope>') % (
        name, NS, name, escape(result), name, name)
    return 200, "text/xml; charset=utf-8", envelope.encode("utf-8")
