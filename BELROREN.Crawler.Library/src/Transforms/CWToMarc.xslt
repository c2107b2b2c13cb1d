<?xml version="1.0" encoding="utf-8"?>
<!--
  Turns one stored entity into a METS record: the entity XML (root BlogEntity), with its watch
  point's description (WatchPointDescription) and its document's storage record (StorageInfo)
  appended under the root, gives a MARC 21 (MARCXML) description of the post, comment or blog
  and one METS file entry per stored file of the document.
-->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
                xmlns:mets="http://www.loc.gov/METS/" xmlns:marc="http://www.loc.gov/MARC21/slim"
                xmlns:xlink="http://www.w3.org/1999/xlink"
                xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" exclude-result-prefixes="xsi">
  <xsl:output method="xml" indent="yes" encoding="utf-8"/>

  <xsl:template match="/BlogEntity">
    <xsl:variable name="title" select="Elements/*[Type='Title']/Value"/>
    <mets:mets OBJID="{Id}" TYPE="{Type}" LABEL="{$title}">
      <mets:metsHdr CREATEDATE="{Date}"/>
      <mets:dmdSec ID="DMD{Id}">
        <mets:mdWrap MDTYPE="MARC">
          <mets:xmlData>
            <marc:record>
              <marc:leader>     nab a22     uu 4500</marc:leader>
              <marc:controlfield tag="001"><xsl:value-of select="Id"/></marc:controlfield>
              <xsl:call-template name="field">
                <xsl:with-param name="tag" select="'100'"/>
                <xsl:with-param name="value" select="Elements/*[Type='Author']/Value"/>
              </xsl:call-template>
              <marc:datafield tag="245" ind1="0" ind2="0">
                <marc:subfield code="a"><xsl:value-of select="$title"/></marc:subfield>
              </marc:datafield>
              <marc:datafield tag="260" ind1=" " ind2=" ">
                <marc:subfield code="c">
                  <xsl:choose>
                    <xsl:when test="string(Elements/*[Type='Published']/Value)"><xsl:value-of select="Elements/*[Type='Published']/Value"/></xsl:when>
                    <xsl:otherwise><xsl:value-of select="Date"/></xsl:otherwise>
                  </xsl:choose>
                </marc:subfield>
              </marc:datafield>
              <xsl:call-template name="field">
                <xsl:with-param name="tag" select="'520'"/>
                <xsl:with-param name="value" select="Elements/*[Type='Description']/Value"/>
              </xsl:call-template>
              <xsl:call-template name="field">
                <xsl:with-param name="tag" select="'546'"/>
                <xsl:with-param name="value" select="(Elements/*[Type='Language']/Value | WatchPointDescription/Language)[string(.)][1]"/>
              </xsl:call-template>
              <xsl:for-each select="Elements/*[Type='Tags']/SubElements/*[Type='Tag']">
                <marc:datafield tag="653" ind1=" " ind2=" ">
                  <marc:subfield code="a"><xsl:value-of select="Value"/></marc:subfield>
                </marc:datafield>
              </xsl:for-each>
              <marc:datafield tag="773" ind1="0" ind2=" ">
                <marc:subfield code="t"><xsl:value-of select="WatchPointDescription/Name"/></marc:subfield>
                <marc:subfield code="d"><xsl:value-of select="WatchPointDescription/HostUri"/></marc:subfield>
                <marc:subfield code="w"><xsl:value-of select="WatchPointId"/></marc:subfield>
                <xsl:if test="string(ParentId)">
                  <marc:subfield code="g"><xsl:value-of select="ParentId"/></marc:subfield>
                </xsl:if>
              </marc:datafield>
              <marc:datafield tag="856" ind1="4" ind2="0">
                <marc:subfield code="u"><xsl:value-of select="Uri"/></marc:subfield>
              </marc:datafield>
            </marc:record>
          </mets:xmlData>
        </mets:mdWrap>
      </mets:dmdSec>
      <mets:fileSec>
        <mets:fileGrp ID="DOC{DocumentId}">
          <xsl:for-each select="StorageInfo/FileInfos/StorageFileInfo">
            <mets:file ID="F{position()}" MIMETYPE="{ContentType}" SIZE="{FileSize}" CREATED="{Created}" USE="{Type}">
              <xsl:if test="string(MD5)">
                <xsl:attribute name="CHECKSUM"><xsl:value-of select="MD5"/></xsl:attribute>
                <xsl:attribute name="CHECKSUMTYPE">MD5</xsl:attribute>
              </xsl:if>
              <mets:FLocat LOCTYPE="URL" xlink:href="{Uri}"/>
            </mets:file>
          </xsl:for-each>
        </mets:fileGrp>
      </mets:fileSec>
      <mets:structMap>
        <mets:div TYPE="{Type}" LABEL="{$title}" DMDID="DMD{Id}">
          <xsl:for-each select="StorageInfo/FileInfos/StorageFileInfo">
            <mets:fptr FILEID="F{position()}"/>
          </xsl:for-each>
        </mets:div>
      </mets:structMap>
    </mets:mets>
  </xsl:template>

  <!-- A one-subfield ($a) data field, left out when the value is empty. -->
  <xsl:template name="field">
    <xsl:param name="tag"/>
    <xsl:param name="value"/>
    <xsl:if test="string($value)">
      <marc:datafield tag="{$tag}" ind1=" " ind2=" ">
        <marc:subfield code="a"><xsl:value-of select="$value"/></marc:subfield>
      </marc:datafield>
    </xsl:if>
  </xsl:template>
</xsl:stylesheet>
