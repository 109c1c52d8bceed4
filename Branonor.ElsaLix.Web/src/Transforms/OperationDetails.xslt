<?xml version="1.0" encoding="utf-8"?>
<!-- The documentation page of one operation of a SOAP web service (Services/v5_0/SoapService1.aspx.cs): its request
     and response parameters, read from the service's WSDL -->
<xsl:stylesheet version="1.0"
    xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:wsdl="http://schemas.xmlsoap.org/wsdl/"
    xmlns:xsd="http://www.w3.org/2001/XMLSchema"
    exclude-result-prefixes="wsdl xsd">
  <xsl:output method="html" indent="yes" encoding="utf-8" />
  <xsl:param name="operationName" />
  <xsl:param name="productName" />

  <xsl:template match="/">
    <xsl:variable name="operation" select="wsdl:definitions/wsdl:portType[1]/wsdl:operation[@name = $operationName]" />
    <html>
      <head>
        <title><xsl:value-of select="$productName" /> Web Service: <xsl:value-of select="$operationName" /></title>
      </head>
      <body>
        <p><a href="?">Back to the list of operations</a></p>
        <h1><xsl:value-of select="$operationName" /></h1>
        <xsl:choose>
          <xsl:when test="$operation">
            <xsl:if test="$operation/wsdl:documentation">
              <p><xsl:value-of select="$operation/wsdl:documentation" /></p>
            </xsl:if>
            <h2>Parameters</h2>
            <xsl:call-template name="elementMembers">
              <xsl:with-param name="elementName" select="$operationName" />
            </xsl:call-template>
            <h2>Returns</h2>
            <xsl:call-template name="elementMembers">
              <xsl:with-param name="elementName" select="concat($operationName, 'Response')" />
            </xsl:call-template>
          </xsl:when>
          <xsl:otherwise>
            <p>The service has no operation of that name.</p>
          </xsl:otherwise>
        </xsl:choose>
      </body>
    </html>
  </xsl:template>

  <!-- The members of the request or response element of the operation (document/literal wrapped) -->
  <xsl:template name="elementMembers">
    <xsl:param name="elementName" />
    <xsl:variable name="members" select="//xsd:schema/xsd:element[@name = $elementName]/xsd:complexType/xsd:sequence/xsd:element" />
    <xsl:choose>
      <xsl:when test="$members">
        <table border="1" cellpadding="3" cellspacing="0">
          <tr><th>Name</th><th>Type</th></tr>
          <xsl:for-each select="$members">
            <tr>
              <td><xsl:value-of select="@name" /></td>
              <td>
                <xsl:variable name="typeName" select="substring-after(@type, ':')" />
                <xsl:choose>
                  <xsl:when test="//xsd:schema/xsd:complexType[@name = $typeName]">
                    <a href="?datacontract={$typeName}"><xsl:value-of select="$typeName" /></a>
                  </xsl:when>
                  <xsl:otherwise><xsl:value-of select="@type" /></xsl:otherwise>
                </xsl:choose>
              </td>
            </tr>
          </xsl:for-each>
        </table>
      </xsl:when>
      <xsl:otherwise>
        <p>None</p>
      </xsl:otherwise>
    </xsl:choose>
  </xsl:template>
</xsl:stylesheet>
