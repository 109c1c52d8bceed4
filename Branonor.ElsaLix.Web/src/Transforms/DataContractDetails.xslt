<?xml version="1.0" encoding="utf-8"?>
<!-- The documentation page of one data contract of a SOAP web service (Services/v5_0/SoapService1.aspx.cs): its
     members, read from the service's WSDL -->
<xsl:stylesheet version="1.0"
    xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:wsdl="http://schemas.xmlsoap.org/wsdl/"
    xmlns:xsd="http://www.w3.org/2001/XMLSchema"
    exclude-result-prefixes="wsdl xsd">
  <xsl:output method="html" indent="yes" encoding="utf-8" />
  <xsl:param name="datacontractName" />
  <xsl:param name="productName" />

  <xsl:template match="/">
    <xsl:variable name="contract" select="//xsd:schema/xsd:complexType[@name = $datacontractName]" />
    <html>
      <head>
        <title><xsl:value-of select="$productName" /> Web Service: <xsl:value-of select="$datacontractName" /></title>
      </head>
      <body>
        <p><a href="?">Back to the list of operations</a></p>
        <h1><xsl:value-of select="$datacontractName" /></h1>
        <xsl:choose>
          <xsl:when test="$contract">
            <xsl:if test="$contract/xsd:complexContent/xsd:extension/@base">
              <p>Extends
                <xsl:variable name="baseName" select="substring-after($contract/xsd:complexContent/xsd:extension/@base, ':')" />
                <a href="?datacontract={$baseName}"><xsl:value-of select="$baseName" /></a>
              </p>
            </xsl:if>
            <table border="1" cellpadding="3" cellspacing="0">
              <tr><th>Name</th><th>Type</th></tr>
              <xsl:for-each select="$contract//xsd:sequence/xsd:element">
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
            <p>The service has no data contract of that name.</p>
          </xsl:otherwise>
        </xsl:choose>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
