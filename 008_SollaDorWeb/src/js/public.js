var RootDir='';
function $(id) { return document.getElementById(id); }
function cleardiv(el) { el.style.display = 'none'; }
function ajaxPost(url, data, cb) { var x = new XMLHttpRequest(); x.open('POST', url, true); x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded'); x.onreadystatechange = function () { if (x.readyState == 4) cb(x.responseText); }; x.send(data); }
function fillSelect(sel, text) { sel.options.length = 0; var rows = text.split('|'); for (var i = 0; i < rows.length; i++) { var p = rows[i].split(','); if (p.length > 1) sel.options.add(new Option(p[1], p[0])); } }
function Confirm(el, html, title, fn) { if (confirm(html.replace(/<[^>]*>/g, " "))) fn(); }
function AddFriend(uid, name, pic, li) { if (confirm('加 ' + name + ' 为好友？')) ajaxPost(RootDir + '/Inc/Ajax/friend.aspx', 'Option=ApplyFrd&FriendID=' + uid, function (t) { var el = $(li); if (t == '1' && el) el.innerHTML = '已发送好友请求'; else alert(t == '1' ? '已发送好友请求' : '好友请求未能发送'); }); }
function AddFrd(uid, name, pic, cb) { AddFriend(uid, name, pic, ''); }
function FillCity(pr, city, cities, cur) { city.options.length = 1; for (var i = 0; i < cities.length; i++) if (cities[i][0] == pr.value) city.options.add(new Option(cities[i][2], cities[i][1], false, cities[i][1] == cur)); }
function SearchPeople(p) { var v = function (id) { return $(p + id) ? $(p + id).value : ''; }; location.href = RootDir + '/home/search/index.aspx?namekey=' + encodeURIComponent(v('namekey')) + '&pr=' + v('pr') + '&City=' + v('City') + '&Begin=' + v('selBegin') + '&End=' + v('selEnd') + '&Sex=' + v('Sex') + '&TX=' + ($(p + 'CheTX').checked ? 1 : 0); return false; }
function closediv(el) { el.style.display = 'none'; }
function loadDiv(id, url) { ajaxPost(url, '', function (t) { var d = $(id); d.innerHTML = t; d.style.display = ''; }); }
function showPointHistory(page, s, e) { loadDiv('div_pointhisty', RootDir + '/Inc/Ajax/showPoint.aspx?type=s&page=' + page + '&sTime=' + encodeURIComponent(s) + '&eTime=' + encodeURIComponent(e)); }
function CleardynSave(uid, btn) { loadDiv('div_closedyn', RootDir + '/Inc/Ajax/index/dynSet.aspx?a=save&uid=' + uid); }
