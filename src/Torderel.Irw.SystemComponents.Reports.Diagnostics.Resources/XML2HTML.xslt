<?xml version="1.0" encoding="utf-8"?>
<!-- Shows an XML node as HTML for the diagnostics window's XML page (XmlViewPanel): each element with its
     attributes, its text and its child elements indented below it. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="no" />

  <xsl:template match="/">
    <html>
      <head>
        <style>
          body { font-family: Courier New, monospace; font-size: 10pt; }
          div.e { margin-left: 1.5em; }
          .t { color: #990000; } .n { color: #FF0000; } .v { color: #0000FF; } .c { color: #888888; }
        </style>
      </head>
      <body>
        <xsl:apply-templates />
      </body>
    </html>
  </xsl:template>

  <xsl:template match="*">
    <div class="e">
      <span class="t">&lt;<xsl:value-of select="name()" /></span>
      <xsl:for-each select="@*">
        <xsl:text> </xsl:text>
        <span class="n"><xsl:value-of select="name()" /></span>="<span class="v"><xsl:value-of select="." /></span>"
      </xsl:for-each>
      <xsl:choose>
        <xsl:when test="node()">
          <span class="t">&gt;</span>
          <xsl:apply-templates />
          <span class="t">&lt;/<xsl:value-of select="name()" />&gt;</span>
        </xsl:when>
        <xsl:otherwise>
          <span class="t"> /&gt;</span>
        </xsl:otherwise>
      </xsl:choose>
    </div>
  </xsl:template>

  <xsl:template match="text()">
    <b><xsl:value-of select="." /></b>
  </xsl:template>

  <xsl:template match="comment()">
    <div class="e c">&lt;!--<xsl:value-of select="." />--&gt;</div>
  </xsl:template>
</xsl:stylesheet>
