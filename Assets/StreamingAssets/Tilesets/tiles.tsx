<?xml version="1.0" encoding="UTF-8"?>
<tileset version="1.10" name="tiles" tilewidth="32" tileheight="32" tilecount="12" columns="4">
 <image source="tiles.png" width="128" height="96"/>
 <tile id="0">
  <objectgroup><object id="1" x="0" y="0" width="32" height="32"/></objectgroup>
 </tile>
 <tile id="1">
  <objectgroup>
   <object id="1" x="0" y="0" width="32" height="32">
    <properties><property name="trigger_type" value="Ladder"/></properties>
   </object>
  </objectgroup>
 </tile>
 <tile id="2">
  <properties><property name="type" value="platform"/></properties>
  <objectgroup><object id="1" x="0" y="0" width="32" height="32"/></objectgroup>
 </tile>
 <tile id="3">
  <objectgroup><object id="1" x="0" y="0" width="32" height="32"/></objectgroup>
 </tile>
 <tile id="4">
  <objectgroup><object id="1" x="0" y="0" width="32" height="32"/></objectgroup>
 </tile>
 <tile id="5">
  <objectgroup><object id="1" x="0" y="0" width="32" height="32"/></objectgroup>
 </tile>
 <tile id="6">
  <objectgroup><object id="1" x="0" y="0" width="32" height="32"/></objectgroup>
 </tile>
 <tile id="7">
  <objectgroup><object id="1" x="0" y="0" width="32" height="32"/></objectgroup>
 </tile>
 <tile id="8">
  <objectgroup><object id="1" x="0" y="0" width="32" height="32"/></objectgroup>
 </tile>
 <tile id="9">
  <animation>
   <frame tileid="9" duration="200"/>
   <frame tileid="10" duration="200"/>
  </animation>
 </tile>
</tileset>
