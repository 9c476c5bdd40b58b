<?xml version="1.0" encoding="UTF-8"?>
<tileset version="1.10" name="player" tilewidth="32" tileheight="32" tilecount="4" columns="4">
 <image source="player_frames.png" width="128" height="32"/>
 <tile id="0">
  <animation>
   <frame tileid="0" duration="500"/>
   <frame tileid="1" duration="500"/>
  </animation>
 </tile>
 <tile id="2">
  <animation>
   <frame tileid="2" duration="100"/>
   <frame tileid="3" duration="100"/>
  </animation>
 </tile>
</tileset>
