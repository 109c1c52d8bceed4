<?xml version="1.0" encoding="utf-8"?>
<!--
    Reading pane of a help manual (WordML): the whole manual as HTML, one line per paragraph.
    The first line opens the document, each heading's line starts with the anchor of its section
    (its bookmark), and the last line closes the body: the pages keep those two lines and the lines
    from the anchor of the section asked for up to the next anchor.
-->
<xsl:stylesheet version="1.0"
    xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:w="http://schemas.microsoft.com/office/word/2003/wordml"
    xmlns:aml="http://schemas.microsoft.com/aml/2001/core"
    exclude-result-prefixes="w aml">
  <xsl:output method="xml" omit-xml-declaration="yes" indent="no" />
  <xsl:param name="url_clause" select="''" />

  <xsl:template match="/">
    <html><head><title>Help</title><style type="text/css">body { font-family: sans-serif; font-size: 10pt; }</style></head><body>
    <xsl:apply-templates select="/w:wordDocument/w:body//w:p" />
    <xsl:text>&#10;</xsl:text>
    </body></html>
  </xsl:template>

  <!-- A heading: the anchor of its section and the title -->
  <xsl:template match="w:p[starts-with(w:pPr/w:pStyle/@w:val, 'Heading')]">
    <xsl:text>&#10;</xsl:text>
    <a>
      <xsl:attribute name="name"><xsl:value-of select="aml:annotation[@w:type = 'Word.Bookmark.Start']/@w:name" /></xsl:attribute>
    </a>
    <xsl:element name="h{substring-after(w:pPr/w:pStyle/@w:val, 'Heading')}">
      <xsl:for-each select="w:r/w:t"><xsl:value-of select="." /></xsl:for-each>
    </xsl:element>
  </xsl:template>

  <!-- A paragraph of text -->
  <xsl:template match="w:p">
    <xsl:text>&#10;</xsl:text>
    <p><xsl:for-each select="w:r/w:t"><xsl:value-of select="." /></xsl:for-each></p>
  </xsl:template>
</xsl:stylesheet>
