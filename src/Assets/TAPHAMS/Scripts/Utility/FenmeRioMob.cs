namespace FenmeRioMob{}
