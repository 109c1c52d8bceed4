<?xml version="1.0" encoding="utf-8"?>
<!-- The documentation page of a SOAP web service (Services/v5_0/SoapService1.aspx.cs): the list of its operations
     and data contracts, read from the service's WSDL -->
<xsl:stylesheet version="1.0"
    xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:wsdl="http://schemas.xmlsoap.org/wsdl/"
    xmlns:xsd="http://www.w3.org/2001/XMLSchema"
    exclude-result-prefixes="wsdl xsd">
  <xsl:output method="html" indent="yes" encoding="utf-8" />
  <xsl:param name="productName" />

  <xsl:template match="/">
    <html>
      <head>
        <title><xsl:value-of select="$productName" /> Web Service: <xsl:value-of select="wsdl:definitions/wsdl:service/@name" /></title>
      </head>
      <body>
        <h1><xsl:value-of select="$productName" /> Web Service: <xsl:value-of select="wsdl:definitions/wsdl:service/@name" /></h1>
        <p>Namespace: <xsl:value-of select="wsdl:definitions/@targetNamespace" /></p>
        <h2>Operations</h2>
        <ul class="operations">
          <xsl:for-each select="wsdl:definitions/wsdl:portType[1]/wsdl:operation">
            <xsl:sort select="@name" />
            <li>
              <a href="?operation={@name}"><xsl:value-of select="@name" /></a>
              <xsl:if test="wsdl:documentation">
                <xsl:text> - </xsl:text><xsl:value-of select="wsdl:documentation" />
              </xsl:if>
            </li>
          </xsl:for-each>
        </ul>
        <h2>Data Contracts</h2>
        <ul class="datacontracts">
          <xsl:for-each select="//xsd:schema/xsd:complexType[@name]">
            <xsl:sort select="@name" />
            <li><a href="?datacontract={@name}"><xsl:value-of select="@name" /></a></li>
          </xsl:for-each>
        </ul>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
