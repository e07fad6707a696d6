{"onoff": 1, "plat": "vivo", "url": "", "name": "guide", "message": "guide service stand-in"}
