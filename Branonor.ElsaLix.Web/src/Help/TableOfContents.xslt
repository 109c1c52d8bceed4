<?xml version="1.0" encoding="utf-8"?>
<!--
    Table of contents of a help manual (WordML): one entry per heading, linked to its section.
    Each first-level heading opens a group (startTag, made a div by the page) that holds it and
    the second-level headings after it, and is closed by endTag.
    The links go to the help viewer when the url_clause parameter is given (Help.aspx), else to the
    reading pane frame, whose page puts the manual in place of [url_clause] (TableOfContents.aspx).
-->
<xsl:stylesheet version="1.0"
    xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:w="http://schemas.microsoft.com/office/word/2003/wordml"
    xmlns:aml="http://schemas.microsoft.com/aml/2001/core"
    exclude-result-prefixes="w aml">
  <xsl:output method="xml" omit-xml-declaration="yes" indent="no" />
  <xsl:param name="url_clause" select="''" />

  <xsl:template match="/">
    <html><head><title>Contents</title><style type="text/css">body { font-family: sans-serif; font-size: 10pt; } div { margin-bottom: 0.5em; } a.level2 { display: block; margin-left: 1.5em; } a.level1 { display: block; font-weight: bold; }</style></head><body>
    <xsl:for-each select="/w:wordDocument/w:body//w:p[w:pPr/w:pStyle/@w:val = 'Heading1']">
      <xsl:variable name="groupId" select="generate-id(.)" />
      <xsl:text>&#10;</xsl:text>
      <startTag />
      <xsl:call-template name="entry"><xsl:with-param name="level" select="1" /></xsl:call-template>
      <xsl:for-each select="following-sibling::w:p[w:pPr/w:pStyle/@w:val = 'Heading2'][generate-id(preceding-sibling::w:p[w:pPr/w:pStyle/@w:val = 'Heading1'][1]) = $groupId]">
        <xsl:text>&#10;</xsl:text>
        <xsl:call-template name="entry"><xsl:with-param name="level" select="2" /></xsl:call-template>
      </xsl:for-each>
      <xsl:text>&#10;</xsl:text>
      <endTag />
    </xsl:for-each>
    <xsl:text>&#10;</xsl:text>
    </body></html>
  </xsl:template>

  <!-- One link to the section of the heading (named by its bookmark) -->
  <xsl:template name="entry">
    <xsl:param name="level" />
    <a>
      <xsl:attribute name="class">level<xsl:value-of select="$level" /></xsl:attribute>
      <xsl:attribute name="href"><xsl:choose><xsl:when test="$url_clause != ''">Help.aspx?<xsl:value-of select="$url_clause" /></xsl:when><xsl:otherwise>ReadingPane.aspx?[url_clause]</xsl:otherwise></xsl:choose>&amp;section=<xsl:value-of select="aml:annotation[@w:type = 'Word.Bookmark.Start']/@w:name" /></xsl:attribute>
      <xsl:if test="$url_clause = ''">
        <xsl:attribute name="target">ReadingPane</xsl:attribute>
      </xsl:if>
      <xsl:for-each select="w:r/w:t"><xsl:value-of select="." /></xsl:for-each>
    </a>
  </xsl:template>
</xsl:stylesheet>
